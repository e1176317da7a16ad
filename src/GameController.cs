using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

// This component cannot be added more than one time to a GameObject.
[DisallowMultipleComponent]

public class GameController : MonoBehaviour
{
    public static event GameAction OnGameStart;
    public static event GameAction OnPreRush;
    public static event GameAction OnRush;
    public static event GameAction OnPostRush;
    public static event GameAction OnEndRush;
    public static event GameAction OnGameOver;
    public static event ScoreAction OnScoreChange;
    public delegate void GameAction();
    public delegate void ScoreAction(int number);
    private const string BEST_SCORES_LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    // Singleton
    public static GameController instance = null;

    [SerializeField] GameObject playTutorialBtn;
    [SerializeField] GameObject playBtn;
    [SerializeField] List<GameObject> blocksPrefabs;               // Prefabs
    [SerializeField] List<GameObject> specialBlocksPrefabs;
    [SerializeField] private Timer timer;
    // Spawners
    [SerializeField] List<BlockSpawner> blockSpawners;
    // Animator del canvas
    [SerializeField] private Animator canvasAnimator;
    // Sounds
    [SerializeField] List<AudioClip> explodeBlockSounds;
    [SerializeField] AudioClip gameOverSound;

    // Componentes del Canvas

    // 1er nivel
    [SerializeField] private TextMeshProUGUI creditsEarned;
    [SerializeField] private UnityEngine.UI.Text watchVideoText;
    [SerializeField] private UnityEngine.UI.Text noThanksText;
    [SerializeField] GameObject projectilesRewardedAdPopup;

    // Vars
    private int score;
    private int numDestroyedBlocks;             //Cantidad de bloques destruidos en total
    private List<Block> inGameBlocks = new List<Block>();
    private bool canPlay = false;
    private List<BlockType> blockTypesAllowed;
    int blocksRequiredForPower = 10;            // Se usa para saber cuando spawnear un bloque especial
    Dictionary<BlockType, int> numDestroyedBlocksForPower = new Dictionary<BlockType, int>();
    Dictionary<BlockType, ObjectPooler> blocksPoolers;
    Dictionary<BlockType, ObjectPooler> specialBlocksPoolers;
    Dictionary<BlockType, Sprite> blockSprites;
    Dictionary<BlockType, Color32> blockColors;
    private float nextBlocksRushTime = 25f;
    int rewardedAdCreditValue = 0;              // Creditos ganados en la partida
    bool rushProcessed = false;

    private bool canSpawnBlocks = true;
    private bool gameOver = false;                                         // Partida terminada

    // Accesors
    public int Score
    {
        get
        {
            return score;
        }
    }
    public bool CanPlay
    {
        get
        {
            return canPlay;
        }

        set
        {
            canPlay = value;
        }
    }
    public Timer Timer
    {
        get
        {
            return timer;
        }
    }

    public List<Block> InGameBlocks
    {
        get
        {
            return inGameBlocks;
        }
    }

    public List<BlockType> BlockTypesAllowed
    {
        get
        {
            return blockTypesAllowed;
        }
    }

    public Dictionary<BlockType, ObjectPooler> BlocksPoolers
    {
        get
        {
            return blocksPoolers;
        }
    }

    public Dictionary<BlockType, ObjectPooler> SpecialBlocksPoolers
    {
        get
        {
            return specialBlocksPoolers;
        }
    }

    public Dictionary<BlockType, Sprite> BlockSprites
    {
        get
        {
            return blockSprites;
        }
    }

    public Dictionary<BlockType, Color32> BlockColors
    {
        get
        {
            return blockColors;
        }
    }

    public bool CanSpawnBlocks
    {
        get
        {
            return canSpawnBlocks;
        }

        set
        {
            canSpawnBlocks = value;
        }
    }

    public bool IsGameOver
    {
        get
        {
            return gameOver;
        }
    }

    void Awake()
    {
        // Desbloqueo de producto inicial
        SaveProductHelper.Unlock("simpleball");

        // Mejora de poder credit antes de comenzar partida. Esta mejora se aplica al activar el power credit
        // y si la mejora todavia no esta aplicada, se aplica
        if (SavePowersHelper.PowerLevel("credit") < 1)
        {
            // The credit power is raised to at least level 1 so CreditPower has a level before the
            // first game.
            SavePowersHelper.UpgradePower("credit");
        }

        projectilesRewardedAdPopup.SetActive(false);

        instance = this;

        // Inicializar pool de blocks
        blocksPoolers = new Dictionary<BlockType, ObjectPooler>();
        blockSprites = new Dictionary<BlockType, Sprite>();
        blockColors = new Dictionary<BlockType, Color32>();
        for (int i = 0; i < blocksPrefabs.Count; i++)
        {
            BlockType blockType = blocksPrefabs[i].GetComponent<Block>().BlockType;
            if (!blocksPoolers.ContainsKey(blockType))
            {
                // Pools start with 5 objects per normal type and 1 per special type. When two
                // prefabs share a type, only the first one's pool, sprite and colour are kept.
                ObjectPooler pooler = new ObjectPooler(blocksPrefabs[i], 5);
                blocksPoolers.Add(blockType, pooler);
                blockSprites.Add(blockType, blocksPrefabs[i].GetComponent<SpriteRenderer>().sprite);
                blockColors.Add(blockType, blocksPrefabs[i].GetComponent<SpriteRenderer>().color);
            }
        }

        // Inicializar pool de blocks especiales
        specialBlocksPoolers = new Dictionary<BlockType, ObjectPooler>();
        for (int i = 0; i < specialBlocksPrefabs.Count; i++)
        {
            BlockType blockType = specialBlocksPrefabs[i].GetComponent<Block>().BlockType;
            if (!specialBlocksPoolers.ContainsKey(blockType))
            {
                ObjectPooler pooler = new ObjectPooler(specialBlocksPrefabs[i], 1);
                specialBlocksPoolers.Add(blockType, pooler);
            }
        }

        // Posicionar spawners fuera de la pantalla laterales
        blockSpawners[1].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0, Camera.main.nearClipPlane));
        blockSpawners[2].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 0, Camera.main.nearClipPlane));
        // Time.timeScale is global and carries over a scene reload, so a slowdown left running
        // must not carry into a new scene.
        Time.timeScale = 1f;

        if (!SaveHelper.TutorialPlayed())
        {
            playBtn.SetActive(false);
            playTutorialBtn.SetActive(true);
        } else
        {
            playBtn.SetActive(true);
            playTutorialBtn.SetActive(false);
        }

    }

    // Use this for initialization
    void Start()
    {
        // Init Ads
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }

        // GameData.isARestart is set by RestartGame before the reload, so a restarted scene skips
        // the menu and starts at once.
        if (GameData.isARestart)
        {
            canvasAnimator.SetTrigger("StartGame");
            GameData.isARestart = false;
            StartGame();
        } else
        {
            GameData.isTutorial = false;
        }
    }

    private void OnEnable()
    {
        // The events are static, so they must be removed in OnDisable, or a reloaded scene would
        // keep calling into the destroyed controller.
        Block.OnDestroy += OnBlockDestroy;
        Timer.OnFinish += GameOver;
        ProjectilesRewardedAdPopup.OnRewardedVideoFinished += OnRewardedVideoFinished;
    }

    void OnDisable()
    {
        Block.OnDestroy -= OnBlockDestroy;
        Timer.OnFinish -= GameOver;
        ProjectilesRewardedAdPopup.OnRewardedVideoFinished -= OnRewardedVideoFinished;
    }

    // Iniciar el tutorial
    public void StartTutorial()
    {
        SaveHelper.SaveTutorialPlayed();
        GameData.isTutorial = true;
        RestartGame();
    }

    public void StartGame()
    {
        Physics2D.gravity = Constants.DEFAULT_GRAVITY;

        score = 0;
        inGameBlocks.Clear();
        if (OnScoreChange != null)
        {
            OnScoreChange(score);
        }
        numDestroyedBlocks = 0;
        // Power progress and allowed colours are rebuilt each round, while blocksRequiredForPower
        // is not reset here.
        numDestroyedBlocksForPower = new Dictionary<BlockType, int>();
        blockTypesAllowed = new List<BlockType>() { BlockType.ORANGE, BlockType.BLUE };
        timer.Run(Constants.GAME_DURATION);
        canPlay = true;

        if (OnGameStart != null)
        {
            OnGameStart();
        }

        StartCoroutine(SpawnFirstBlocksCoroutine());
    }

    IEnumerator SpawnFirstBlocksCoroutine()
    {
        blockSpawners[0].SpawnBlock(BlockType.ORANGE);
        // yield return 0 waits one frame, so the four opening blocks come from spawner 0 on
        // separate frames.
        yield return 0;
        blockSpawners[0].SpawnBlock(BlockType.BLUE);
        yield return 0;
        blockSpawners[0].SpawnBlock(BlockType.ORANGE);
        yield return 0;
        blockSpawners[0].SpawnBlock(BlockType.BLUE);
        yield return new WaitForSeconds(1f);

        StartCoroutine(SpawnCoroutine());
    }

    IEnumerator SpawnCoroutine()
    {

        if (GameData.isTutorial)
        {
            // The value is far beyond the 60 second round, so no rush is reached in the tutorial.
            nextBlocksRushTime = 15000; // infinity (just a very high number)
        }

        // El spawn se usa para re-spawnear, en caso de que se rompa un bloque, hay alguna falla o se tardan mucho en spawnear
        if (canSpawnBlocks)
        {
            // Cuando queda menos de 5 segundos, se lanza la rafaga (cantidad max)
            int minNumBlocks = 5;
            int maxNumBlocks = 5;
            if (timer.TimeLeft < 5)
            {
                minNumBlocks = 10;
                maxNumBlocks = 12;
            }
            else if (timer.ElapsedTime > nextBlocksRushTime && timer.ElapsedTime < nextBlocksRushTime + Constants.RUSH_DURATION)
            {
                minNumBlocks = 10;
                maxNumBlocks = 12;
                if (!rushProcessed)
                {
                    // El rush genera una cantidad de bloques por sobre los permitidos en pantalla
                    if (OnRush != null)
                    {
                        OnRush();
                    }

                    // Rafagas pueden generar hasta 16 bloques de golpe
                    int nBlocks = UnityEngine.Random.Range(12, 17);
                    for (int i = 0; i < nBlocks; i++)
                    {
                        SpawnBlock();
                        yield return 0;
                    }
                    rushProcessed = true;

                    if (OnPostRush != null)
                    {
                        OnPostRush();
                    }
                }
            }
            else
            {
                // The reset only happens after the window closes, so rushProcessed keeps the rush
                // burst to one per window even though this coroutine runs every 0.05s.
                if (timer.ElapsedTime > nextBlocksRushTime + Constants.RUSH_DURATION)
                {
                    rushProcessed = false;
                    // Each rush window lasts 5 seconds of timer time. For example, a rush at 25s
                    // is open from 25 to 30, and the next one starts 25 to 30 seconds after 25, so
                    // between 50 and 55.
                    nextBlocksRushTime += UnityEngine.Random.Range(25f, 30f);

                    if (OnEndRush != null)
                    {
                        OnEndRush();
                    }
                }
                else if (timer.ElapsedTime + 2 > nextBlocksRushTime)
                {
                    // Si falta poco para la rafaga, se avisa a los powers, ya que cualquier poder usado un poco antes de la rafaga no nos favorece
                    if (OnPreRush != null)
                    {
                        OnPreRush();
                    }
                }

                minNumBlocks = 4;
                maxNumBlocks = 7;
            }

            // Random.Range with ints excludes the upper bound, so the window gives 5 normally, 10
            // or 11 during a rush or the last 5 seconds, and 4 to 6 otherwise. When the blocks
            // already on screen reach this count, numSpawnBlocks is zero or negative and the loop
            // below spawns nothing.
            int numBlocks = UnityEngine.Random.Range(minNumBlocks, maxNumBlocks);
            int numSpawnBlocks = numBlocks - inGameBlocks.Count;

            // -1 -> se elige un spawner al azar en cada bloque
            // 0, 1, 2 -> se fuerza el spawn desde ese spawner
            int rand = RandomHelper.Choose(new float[] { 90, 3, 3, 3 }) - 1;

            for (int i = 0; i < numSpawnBlocks; i++)
            {
                if (rand > -1)
                {
                    SpawnBlockFromSpawn(rand);
                }
                else
                {
                    SpawnBlock();
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return new WaitForSeconds(0.05f);
        // The coroutine starts itself again instead of looping. Only StopAllCoroutines, as in
        // GameOver and ProjectilesRewardedAd, ends the chain, and DeactivateProjectilesRewardedAd
        // starts it again.
        StartCoroutine(SpawnCoroutine());
    }

    void SpawnBlock()
    {
        // Se hace un random entre los 3 spawners en cada iteracion
        int spawnIndex = RandomHelper.Choose(new float[] { 76, 12, 12 });
        SpawnBlockFromSpawn(spawnIndex);
    }

    void SpawnBlockFromSpawn(int spawnIndex)
    {
        // Se hace un random que nos diga si se spawnea un bloque que haga combo o uno random
        BlockType blockType = BlockType.BLUE;
        // With weights 7.5 and 2.5, index 0 (a type the combo needs) is picked about 75% of the
        // time. If the combo needs nothing, the block stays BLUE even when it is not in
        // BlockTypesAllowed.
        int rand = RandomHelper.Choose(new float[] { 7.5f, 2.5f });
        if (rand == 0)
        {
            List<BlockType> blocksToSpawn = ComboManager.instance.BlocksRequired;

            if (blocksToSpawn.Count > 0)
            {
                int i = UnityEngine.Random.Range(0, blocksToSpawn.Count);
                blockType = blocksToSpawn[i];
            }
        }
        else
        {
            int i = UnityEngine.Random.Range(0, GameController.instance.BlockTypesAllowed.Count);
            blockType = GameController.instance.BlockTypesAllowed[i];
        }

        blockSpawners[spawnIndex].SpawnBlock(blockType);
    }

    public void SpawnSpecialBlock(BlockType blockType)
    {
        // Se hace un random para elegir el spawner del bloque especial
        int spawnIndex = RandomHelper.Choose(new float[] { 50, 25, 25 });
        blockSpawners[spawnIndex].SpawnSpecialBlock(blockType);
    }

    public void AddInGameBlock(Block block)
    {
        if (!inGameBlocks.Contains(block))
        {
            inGameBlocks.Add(block);
        }
    }

    public void RemoveInGameBlock(Block block)
    {
        inGameBlocks.Remove(block);
    }

    public void SlowDownBlocks(float time)
    {
        // The string form is needed so StopCoroutine can find and stop a slowdown still running. A
        // new call restarts the duration instead of stacking.
        StopCoroutine("SlowDownBlocksCoroutine");
        StartCoroutine("SlowDownBlocksCoroutine", time);
    }

    IEnumerator SlowDownBlocksCoroutine(float time)
    {
        Time.timeScale = 0.36f;
        SoundManager.instance.SetMusicPitch(0.36f);
        // WaitForSeconds uses scaled time, so at a time scale of 0.36 the slowdown lasts about
        // time/0.36 real seconds.
        yield return new WaitForSeconds(time);
        Time.timeScale = 1f;
        SoundManager.instance.SetMusicPitch(1f);
    }

    void OnBlockDestroy(Block block, Projectile projectile)
    {
        numDestroyedBlocks++;
        SoundManager.instance.RandomizeSfx(explodeBlockSounds);

        // Si la destruccion es por collision con projectile, no por poder
        if (projectile != null)
        {
            // Se spawmea un nuevo bloque en su lugar
            if (CanSpawnBlocks)
            {
                SpawnBlock();
            }
            AddPoints(1);

            // Cada 10 bloques del mismo tipo se spawnea un poder con una prob predecible
            // El nro 10 puede variar
            if (numDestroyedBlocksForPower.ContainsKey(block.BlockType))
            {
                numDestroyedBlocksForPower[block.BlockType]++;
                if (numDestroyedBlocksForPower[block.BlockType] >= blocksRequiredForPower)
                {
                    // One threshold is shared by all block types and grows by 1 to 4 after each
                    // power spawn, while each type's own counter resets to 0. For example, 10
                    // blues spawn a special blue, and the next special of any type then needs 11
                    // to 14 of that type.
                    blocksRequiredForPower += UnityEngine.Random.Range(1, 5);
                    SpawnSpecialBlock(block.BlockType);
                    numDestroyedBlocksForPower[block.BlockType] = 0;
                }
            }
            else
            {
                // The first destroyed block of a type starts its counter at 1, so it counts
                // towards the threshold.
                numDestroyedBlocksForPower.Add(block.BlockType, 1);
            }
        }
    }

    public void AddPoints(int points)
    {
        if (!gameOver)
        {
            score += points;
            if (OnScoreChange != null)
            {
                OnScoreChange(score);
            }

            // Se actualizan los bloques disponibles cada vez que se suman puntos
            UpdateBlocksAllowed();
        }
    }

    void UpdateBlocksAllowed()
    {
        // Because of the else-if chain, at most one colour unlocks per point added. Purple is
        // checked on its own and depends on blocks destroyed, not score.
        if (score > 10 && !blockTypesAllowed.Contains(BlockType.GREEN))
        {
            blockTypesAllowed.Add(BlockType.GREEN);
        }

        else if (score > 100 && !blockTypesAllowed.Contains(BlockType.RED))
        {
            blockTypesAllowed.Add(BlockType.RED);
        }

        else if (score > 300 && !blockTypesAllowed.Contains(BlockType.YELLOW))
        {
            blockTypesAllowed.Add(BlockType.YELLOW);
        }

        if (numDestroyedBlocks > 50 && !blockTypesAllowed.Contains(BlockType.PURPLE))
        {
            blockTypesAllowed.Add(BlockType.PURPLE);
        }
    }

    // Event method
    // Boton de credito, usado para recargar proyectile por rewarded video
    public void ProjectilesRewardedAd()
    {
        if (GameData.isTutorial)
        {
            return;
        }

        // Se le da chance al jugador de recargar su proyectil
        timer.Pause();
        canPlay = false;
        // This stops the spawn loop and any slowdown while the popup is open, so normal speed is
        // restored by hand.
        StopAllCoroutines();
        Time.timeScale = 1f;
        SoundManager.instance.SetMusicPitch(1f);

        projectilesRewardedAdPopup.SetActive(true);
        iTween.MoveFrom(projectilesRewardedAdPopup, iTween.Hash("position", new Vector3(0, -3, 0),
            "time", 1f, "easetype", iTween.EaseType.easeOutBack));

        Analytics.CustomEvent("projectilesRewardedVideoDisplayed", new Dictionary<string, object>());
    }

    void OnRewardedVideoFinished()
    {
        CloseProjectilesRewardedAd(true);
        Analytics.CustomEvent("projectilesRewardedVideoWatched", new Dictionary<string, object>());
    }

    public void CloseProjectilesRewardedAd(bool gameRestart = false)
    {
        // La anim recibe la var gameRestart 
        // DeactivateProjectilesRewardedAd la recibe con el mismo nombre
        iTween.MoveTo(projectilesRewardedAdPopup, iTween.Hash("position", new Vector3(0, 10, 0), "time",
            1.75f, "easetype", iTween.EaseType.easeInBack, "oncompletetarget", gameObject,
            "oncomplete", "DeactivateProjectilesRewardedAd", "oncompleteparams", gameRestart));
    }

    void DeactivateProjectilesRewardedAd(bool gameRestart)
    {
        if (gameRestart)
        {
            canPlay = true;
            timer.Resume();
            StartCoroutine(SpawnCoroutine());
        }
    }

    // Event method
    // UI Grande
    public void GameOver()
    {
        // The canPlay guard stops a second timer finish, or a finish while the ad popup is open,
        // from running the game-over flow twice.
        if (!canPlay || GameData.isTutorial)
        {
            return;
        }

        // Se cambio el estado del game over para que no siga spawneando
        this.gameOver = true;

        // Sumamos cantidad de juegos jugadoss
        SaveHelper.AddGame();

        Time.timeScale = 1f;
        SoundManager.instance.SetMusicPitch(1f);
        if (OnGameOver != null)
        {
            OnGameOver();
        }

        // Stopping all coroutines also stops a running slowdown. That is why time scale and music
        // pitch are reset above.
        StopAllCoroutines();
        canPlay = false;
        SoundManager.instance.PlaySingle(gameOverSound);

        // Calculamos los creditos que ganó
        int creditsEarnedAmount = score / 100;
        creditsEarnedAmount = UnityEngine.Random.Range(creditsEarnedAmount - 4, creditsEarnedAmount + 5);
        if (creditsEarnedAmount < 1)
        {
            creditsEarnedAmount = 1;
        }

        // A mayor puntaje, mayor cantidad de creditos con cierto randomness
        if (creditsEarnedAmount > 30)
        {
            creditsEarnedAmount = UnityEngine.Random.Range(25, 36);
        }

        // The credit power bonus is added after the cap, so it can push the total above 35.
        creditsEarnedAmount += CreditPower.instance.CreditsEarned;

        creditsEarned.text = "+" + creditsEarnedAmount + " <sprite=0>";

        // Guardamos los creditos ganados
        SaveHelper.AddCredits(creditsEarnedAmount);

        // Guardamos esta cantidad para usarla en el pop up de los creditos multiplicados por la ad
        rewardedAdCreditValue = creditsEarnedAmount;

        // Display rewarded Ads
        // 0 -> Post-game: No ad, 1 -> Post-game: RewardedAd, 2 -> Post-game: RateAd
        // La posibilidad de RewardedAd es de 1 en 3
        bool rewardedAdDisplayed = false;
        // The video offer needs at least 7 credits and a loaded ad. After that, it shows either on
        // a 1 in 3 roll or after more than 3 games without one.
        if (creditsEarnedAmount >= 7 && Advertisement.IsReady("rewardedVideo"))
        {
            if (UnityEngine.Random.Range(0, 3) == 0 || SaveHelper.GamesWhithoutAd() > 3)
            {
                canvasAnimator.SetInteger("EndGame", 1);
                SaveHelper.ReinitGamesWithoutAd();
                rewardedAdDisplayed = true;

                Analytics.CustomEvent("rewardedVideoDisplayed", new Dictionary<string, object>
                {
                    { "credits", rewardedAdCreditValue }
                });
            }

        }

        if (!rewardedAdDisplayed)
        {
            // No mostró rewarded ad, sumamos la cantidad de juegos sin anuncios mostrados
            SaveHelper.AddGameWithoutAd();

            // The rating prompt is reached only when the video was not offered. It also needs a
            // score above 1200, at least 7 games, and credits no lower than score/100 after the
            // random change.
            if (score > 1200 && PlayerPrefsHelper.DisplayRatingPopup() && SaveHelper.NumGames() >= 7
                && creditsEarnedAmount >= score / 100)
            {
                // El tercer valor es de rating
                canvasAnimator.SetInteger("EndGame", 2);
                PlayerPrefsHelper.DisableRatingPopup();

                Analytics.CustomEvent("ratingPopupDisplayed", new Dictionary<string, object>());
            }
            else
            {
                canvasAnimator.SetInteger("EndGame", 0);
            }
        }

        // Guardamos el score en caso de que supere el anterior
        if (SaveHelper.BestScore() < score)
        {
            SaveHelper.SaveBestScore(score);
        }

        AchievementsHelper.SubmitScore(score);
        AchievementsHelper.DestroyBlocks(numDestroyedBlocks);

        // Report any sort of scores or Achievements 
        // Continue to whatever has to happen when the score is reported.    
        Social.ReportScore(score, BEST_SCORES_LEADERBOARD_ID, (bool success) => {   // Google Play Leaderboard
			});

        Analytics.CustomEvent("gameOver", new Dictionary<string, object>
        {
            { "score", score },
            { "ball", SaveHelper.CurrentProjectile() }
        });

        // Se intenta mejorar los poderes al final de la partida
        // slowdown se desbloquea si ya se tiene explosion y el score llega a 1300
        // explosion se desbloquea al destruir mas de 100 bloques en la partida
        if (SavePowersHelper.PowerLevel("explosion") > 0 && score >= 1300
            && SavePowersHelper.PowerLevel("slowdown") < 1)
        {
            SavePowersHelper.UpgradePower("slowdown");
        }
        else if (numDestroyedBlocks > 100 && SavePowersHelper.PowerLevel("explosion") < 1)
        {
            SavePowersHelper.UpgradePower("explosion");
        }
    }

    // Event method
    public void RestartGame()
    {
        GameData.isARestart = true;
        SceneLoaderHelper.Load(this, "Game");
    }

    // Method de la ad
    public void RewardedAdFinish()
    {
        SaveHelper.AddCredits(rewardedAdCreditValue);

        Analytics.CustomEvent("rewardedVideoWatched", new Dictionary<string, object>
        {
            { "credits", rewardedAdCreditValue }
        });

        // Se multiplica x2 la cantidad ganada en pantalla
        creditsEarned.text = "+" + (rewardedAdCreditValue + rewardedAdCreditValue) + " <sprite=0>";
        watchVideoText.text = Lang.Str("credits_earned",
            new List<string>() { rewardedAdCreditValue.ToString() }).ToUpper();
        noThanksText.text = Lang.Str("continue").ToUpper();

        // Reinicia los creditos de la partida (por una que no venga de la ad)
        rewardedAdCreditValue = 0;
    }

    // Method de la ad
    // Clicked en rating ad
    public void RateClicked()
    {
        Application.OpenURL(Constants.GAME_URL);

        // passRatingPopup -> Luego de que el jugador vio el rating popup, las siguientes veces se pasa directamente el rating popup
        // post game
        canvasAnimator.SetTrigger("PassRatingPopup");

        Analytics.CustomEvent("ratingClicked", new Dictionary<string, object>());
    }
}
