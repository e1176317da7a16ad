/*
 * Drives whole menus and rounds of the game through the shared test base. Each test loads the
 * scene or starts a round and advances simulated time with Wait or single engine frames. It then
 * checks the GameController, ComboManager and Timer singletons together with on-screen texts and
 * saved values. Saves written before Load decide what the menu shows, and RestartProgram between
 * writing and reading shows that values outlive the process. Several tests loop with a cap, so
 * they keep retrying until a random colour or event happens without ever hanging.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RoundTests : GameTest
    {
        /// <summary>
        /// Reads GameController.instance on every access, so it follows the new controller after a
        /// scene reload.
        /// </summary>
        static int Score { get { return GameController.instance.Score; } }

        [Fact]
        public void TheStartShowsTheMenuFromTheSaves()
        {
            // Saves are written before Load so the menu is built from them: music off, twelve
            // credits, a best of 345 and the tutorial not yet played.
            PlayerPrefsHelper.SaveMusicIsEnabled(false);
            SaveHelper.AddCredits(12);
            SaveHelper.SaveBestScore(345);
            Load();
            Assert.NotNull(Obj("TutorialButton"));
            Assert.Null(Obj("PlayButton"));
            Assert.Equal("12", Text("Credits"));
            Assert.Equal("BEST 345", Text("BestScore"));
            // Only one of the fourteen products is owned at first, so the counter reads 1/14 and
            // the shop content holds fourteen Product entries.
            Assert.Equal("1/14", Text("BallsOwned"));
            Assert.Equal(14, Obj("Content").GetComponentsInChildren<Product>().Length);
            // The true argument makes GetComponentsInChildren include inactive objects, so hidden
            // power panels are counted too.
            Assert.Equal(5, Obj("Collection").GetComponentsInChildren<PowerPanel>(true).Length);
            Assert.Equal("no_music", Obj("music").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal("sound", Obj("sound").GetComponent<UnityEngine.UI.Image>().sprite.name);

            // Once the tutorial is marked as played, a reload swaps the tutorial button for the
            // play button.
            SaveHelper.SaveTutorialPlayed();
            Load();
            Assert.NotNull(Obj("PlayButton"));
            Assert.Null(Obj("TutorialButton"));
        }

        [Fact]
        public void ARoundIsPlayedUntilTheTimerEndsItAndItsResultsAreSaved()
        {
            StartRound();
            Wait(1.5f);
            // Shoots at most 40 times until three points are scored, so a run of misses cannot
            // loop forever.
            for (int i = 0; i < 40 && Score < 3; i++) ShootLowest();
            Assert.True(Score >= 3);
            // The score label is padded to four digits, so a score of 3 shows as 0003.
            Assert.Equal(Score.ToString("0000"), Text("Score"));
            Assert.True(int.Parse(Text("Balls")) < 60);
            Assert.True(GameController.instance.InGameBlocks.Count > 0);
            Assert.True(GameController.instance.Timer.TimeLeft < 59);

            // Keeps the score now because the round ends with it, and it must become the saved
            // best.
            int score = Score;
            // Waits half a second past the remaining time so the timer reaches zero and game over
            // runs.
            Wait(GameController.instance.Timer.TimeLeft + 0.5f);
            Assert.True(GameController.instance.IsGameOver);
            Assert.Equal("00:00", Text("Timer"));
            string earned = Obj("CreditsEarned").GetComponent<TextMeshProUGUI>().text;
            // The earned label must equal the whole saved total, so the save is expected to hold
            // no credits before this round.
            Assert.Equal("+" + SaveHelper.Credits() + " <sprite=0>", earned);
            Assert.Equal(SaveHelper.Credits().ToString(), Text("Credits"));

            // Restarting between the end of the round and the reads shows that the best score and
            // game count reached storage.
            RestartProgram();
            Assert.Equal(score, SaveHelper.BestScore());
            Assert.Equal(1, SaveHelper.NumGames());
            Load();
            Assert.Equal("BEST " + score, Text("BestScore"));
        }

        [Fact]
        public void ABlockHitByABallBurstsScoresAndIsReplaced()
        {
            StartRound();
            Wait(1.5f);
            // Counts active objects that carry a Block. It is read once before the hit and once
            // after.
            int Blocks() { return EngineHost.SceneObjects().Count(g => g.activeSelf && g.GetComponent<Block>() != null); }
            int inPlay = Blocks();
            Hit(BlockType.ORANGE);
            Assert.Equal(1, Score);
            Assert.Contains(EngineHost.SceneObjects(), g => g.name == "BlockExplosion(Clone)" && g.activeSelf);
            // After the burst the active block count is one higher than before.
            Assert.Equal(inPlay + 1, Blocks());
        }

        [Fact]
        public void CombosInOrderGiveTimeBallsAndPointsAndAWrongColourResets()
        {
            StartRound();
            // Hitting the colour the manager asks for now completes the first combo.
            BlockType wanted = ComboManager.instance.BlockTypeRequired();
            float time = GameController.instance.Timer.TimeLeft;
            // One block gives 1 point and the combo adds 10, so the score is 11. The bonuses take
            // the balls from 60 to 61 and add one second to the timer.
            Hit(wanted);
            Assert.Equal("Combo +10", Obj("ComboText").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("+01:00", Text("ComboTimeBonus"));
            Assert.Equal("+1", Text("ComboBallsBonus"));
            Assert.Equal("61", Text("Balls"));
            Assert.Equal(11, Score);
            // Compared to three decimal places because TimeLeft is a float.
            Assert.Equal(time + 1, GameController.instance.Timer.TimeLeft, 3);

            // ToList copies the next combo, so the expected sequence stays fixed while the manager
            // changes.
            List<BlockType> combo = ComboManager.instance.BlocksRequired.ToList();
            Assert.Equal(2, combo.Count);
            Hit(combo[0]);
            // Picks whichever of the three colours is in neither combo slot, so this hit is sure
            // to be wrong.
            BlockType wrong = new[] { BlockType.ORANGE, BlockType.BLUE, BlockType.GREEN }.First(t => t != combo[0] && t != combo[1]);
            Hit(wrong);
            Hit(combo[1]);
            // The wrong colour resets progress. After first, wrong, second, the manager still
            // wants the same two colours and no new combo text has appeared.
            Assert.Equal(combo, ComboManager.instance.BlocksRequired);
            Assert.Equal("Combo +10", Obj("ComboText").GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void ARushWarnsBurstsLightsTheCityAndEnds()
        {
            StartRound();
            // Gathers every distinct value that the City animator's Rush parameter takes during
            // the run.
            var rush = new HashSet<object>();
            int most = 0;
            Animator city = Obj("City").GetComponent<Animator>();
            // Seventy half-second steps cover 35 s of play, sampling the animator and the largest
            // block count at each step.
            for (int i = 0; i < 70; i++)
            {
                Wait(0.5f);
                object value;
                if (city.parameters.TryGetValue("Rush", out value)) rush.Add(value);
                most = System.Math.Max(most, GameController.instance.InGameBlocks.Count);
            }
            // The rush must pass through exactly 1, 2 and 3. Sorting makes the check ignore the
            // order in which they were seen.
            Assert.Equal(new object[] { 1, 2, 3 }, rush.OrderBy(v => v));
            Assert.Contains("rush", Obj("Efx").GetComponent<AudioSource>().played);
            // At least ten blocks must have been in play at the same moment.
            Assert.True(most >= 10);
        }

        [Fact]
        public void PauseStopsTimeAndPlayUntilResumed()
        {
            StartRound();
            Wait(1);
            Run("click PauseButton PauseClicked");
            float left = GameController.instance.Timer.TimeLeft;
            Wait(1);
            Assert.Equal(0, Time.timeScale);
            Assert.False(GameController.instance.CanPlay);
            Assert.NotNull(Obj("PausePanel"));
            // With timeScale at zero the timer must not move at all, so exact equality is used.
            Assert.Equal(left, GameController.instance.Timer.TimeLeft);
            Run("click PauseButton Resume");
            Wait(1);
            Assert.Equal(1, Time.timeScale);
            Assert.True(GameController.instance.CanPlay);
            // Once resumed, the timer counts down again.
            Assert.True(GameController.instance.Timer.TimeLeft < left);
        }

        [Fact]
        public void EscapeGoesBackPausesOrQuits()
        {
            Load();
            // Opens the collection panel through the canvas trigger. Escape must then fade it to
            // alpha 0.
            Run("click Canvas SetTrigger Collection");
            Run("key escape");
            Assert.Equal(0, Obj("Collection").GetComponent<CanvasGroup>().alpha);
            Run("click Canvas SetTrigger Options");
            Run("key escape");
            Assert.Equal(0, Obj("Options").GetComponent<CanvasGroup>().alpha);
            // The escapes so far only closed panels. The next one, on the bare menu, requests
            // quitting.
            Assert.False(Application.quitRequested);
            Run("key escape");
            Assert.True(Application.quitRequested);
            // Clears the flag so later tests start without a pending quit.
            Application.quitRequested = false;

            StartRound();
            Wait(1);
            // During a round, escape pauses instead of quitting.
            Run("key escape");
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void RestartLoadsTheSceneAgainAndStartsTheRoundAtOnce()
        {
            StartRound();
            GameController first = GameController.instance;
            Run("click GameController RestartGame");
            Wait(1);
            // RestartGame reloads the scene, so a new controller becomes the instance.
            Assert.NotSame(first, GameController.instance);
            // Unity's overloaded == reports a destroyed object as null, so this shows the old
            // controller was destroyed.
            Assert.True(first == null);
            Assert.True(GameController.instance.CanPlay);
            Assert.True(GameController.instance.Timer.IsRunning);
            Assert.Equal(1, Obj("Game").GetComponent<CanvasGroup>().alpha);
            // The new scene has consumed the restart flag, which must be false again.
            Assert.False(GameData.isARestart);
        }

        [Fact]
        public void TheBackgroundFlashesAndSpaceshipsCrossAndVanish()
        {
            Load();
            // Sixteen seconds on the menu give time for a lightning trigger and at least one
            // spaceship clone.
            Wait(16);
            Assert.True(Obj("Background").GetComponent<Animator>().parameters.ContainsKey("Lightning"));
            List<GameObject> ships = EngineHost.SceneObjects().Where(g => g.name == "Spaceship(Clone)").ToList();
            Assert.NotEmpty(ships);
            Wait(12);
            // Twelve seconds later every ship seen earlier compares equal to null, meaning it was
            // destroyed.
            Assert.All(ships, s => Assert.True(s == null));
        }

        [Fact]
        public void EffectsShakeTheCameraFadeTextsAndCelebrateANewBest()
        {
            // A low saved best of 5 lets a later AddPoints(6) beat it.
            SaveHelper.SaveBestScore(5);
            StartRound();
            Camera.main.GetComponent<CameraShakeOneShot>().Shake(0.5f);
            // One frame is enough to move the camera off its rest position of (0, 0, -10).
            EngineHost.Frame();
            Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
            Wait(0.5f);
            // Once the 0.5 s shake has passed, the camera is back exactly at rest.
            Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);

            TextInGameManager.instance.DisplayMessage("+1", Vector3.zero, new Color32(255, 255, 255, 255));
            TextMeshProUGUI text = Obj("TextInGame(Clone)").GetComponent<TextMeshProUGUI>();
            Wait(1);
            // After one second the text's alpha is below 200 of 255. By 3.5 s the object is
            // inactive.
            Assert.True(((Color32)text.color).a < 200);
            Wait(2.5f);
            Assert.False(text.gameObject.activeSelf);

            Assert.Null(Obj("NewBestScore"));
            // Six points against a best of five makes a new best, which shows the banner and plays
            // best_score as the latest sound.
            GameController.instance.AddPoints(6);
            Assert.NotNull(Obj("NewBestScore"));
            Assert.Equal("best_score", Obj("Efx").GetComponent<AudioSource>().played.Last());
        }

        [Fact]
        public void PooledBlocksAreReusedAndThePoolGrows()
        {
            // A pool built with one item: a handed-out item that is active forces a new object on
            // the next request, and once deactivated it is handed back again.
            var pool = new ObjectPooler(new GameObject("Thing"), 1);
            GameObject first = pool.PooledObject();
            first.SetActive(true);
            GameObject second = pool.PooledObject();
            Assert.NotSame(first, second);
            first.SetActive(false);
            Assert.Same(first, pool.PooledObject());
        }

        [Fact]
        public void ColoursUnlockOneAtATimeWithTheScore()
        {
            StartRound();
            // Ten points are not enough to allow green.
            GameController.instance.AddPoints(10);
            Assert.DoesNotContain(BlockType.GREEN, GameController.instance.BlockTypesAllowed);
            // At 410 points green is allowed but red is not. Two more single points allow yellow
            // while purple stays locked.
            GameController.instance.AddPoints(400);
            Assert.Contains(BlockType.GREEN, GameController.instance.BlockTypesAllowed);
            Assert.DoesNotContain(BlockType.RED, GameController.instance.BlockTypesAllowed);
            GameController.instance.AddPoints(1);
            GameController.instance.AddPoints(1);
            Assert.Contains(BlockType.YELLOW, GameController.instance.BlockTypesAllowed);
            Assert.DoesNotContain(BlockType.PURPLE, GameController.instance.BlockTypesAllowed);
        }

        [Fact]
        public void ASpecialBlockComesAfterTenOfAColourThenTheBarRises()
        {
            StartRound();
            // Matches on the name prefix so that clone suffixes still count.
            int Specials() { return EngineHost.SceneObjects().Count(g => g.activeSelf && g.name.StartsWith("SpecialBlockRED")); }
            for (int i = 0; i < 9; i++) Hit(BlockType.RED);
            Assert.Equal(0, Specials());
            // The tenth red hit brings the special block.
            Hit(BlockType.RED);
            Assert.Equal(1, Specials());
            // Ten more red hits do not bring a second one because the required count has risen.
            for (int i = 0; i < 10; i++) Hit(BlockType.RED);
            Assert.Equal(1, Specials());
        }

        [Fact]
        public void GameOverCreditsFollowTheScoreWithTheCreditPowerOnTop()
        {
            StartRound();
            // Game over at a score of zero still pays between 1 and 4 credits.
            GameController.instance.GameOver();
            Assert.InRange(SaveHelper.Credits(), 1, 4);

            // Spends every credit so the second payout is measured from zero.
            SaveHelper.SubstractCredits(SaveHelper.Credits());
            StartRound();
            GameController.instance.AddPoints(9000);
            // The credit power's 10 come on top of the score-based amount, and the total lands
            // between 35 and 45.
            CreditPower.instance.EarnCredits(10);
            GameController.instance.GameOver();
            Assert.InRange(SaveHelper.Credits(), 35, 45);
            // Calling GameOver a second time counts no new game, so two rounds give two games.
            GameController.instance.GameOver();
            Assert.Equal(2, SaveHelper.NumGames());
        }

        [Fact]
        public void TheTimerFinishesOnceAtZero()
        {
            Load();
            Timer timer = GameController.instance.Timer;
            int finished = 0;
            // OnFinish is static, so the counter is unsubscribed before the asserts so that later
            // tests are not affected.
            Timer.FinishTimerAction count = () => finished++;
            Timer.OnFinish += count;
            // Starts the timer at six seconds. After two seconds, with four left, the label must
            // be pure red.
            timer.Run(6f);
            Wait(2);
            Assert.Equal(new Color32(255, 0, 0, 255), (Color32)timer.GetComponent<UnityEngine.UI.Text>().color);
            Wait(5);
            Timer.OnFinish -= count;
            // Over seven seconds, one past the end, OnFinish fired once and TimeLeft stopped at
            // exactly zero.
            Assert.Equal(1, finished);
            Assert.Equal(0, timer.TimeLeft);
            Assert.False(timer.IsRunning);
            Assert.Equal("00:00", Text("Timer"));
        }
    }
}
