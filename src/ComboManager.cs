/*
 * Runs the combo sequence: a random list of required block types is shown as UI icons, and
 * destroying blocks in that order moves a triangle marker along them. GameController.OnGameStart
 * builds the first sequence and Block.OnDestroy drives progress. A completed sequence awards
 * points and extra time, raises OnCombo and builds the next one at once. The sequence starts at
 * length 1 and grows to a cap of 6 as combos are completed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour
{
    [SerializeField] AudioClip comboSound;
    [SerializeField] GameObject comboCirclePrefab;
    [SerializeField] List<GameObject> comboBlocks;
    [SerializeField] List<GameObject> triangles;
    List<BlockType> blocksRequired = new List<BlockType>();
    /// <summary>
    /// Length of the next sequence; comboBlocks must hold at least this many entries.
    /// </summary>
    int numBlocks = 1;
    int currentComboIndex = 0;
    /// <summary>
    /// Combos completed at the current length; reset when the length grows.
    /// </summary>
    int numCombos;
    /// <summary>
    /// Combos completed since this component was created; it is not reset here and it scales the
    /// points.
    /// </summary>
    int comboNumber;
    ObjectPooler comboCirclePooler;

    public delegate void ComboAction(int comboPoints, int numComboBlocks);
    public static event ComboAction OnCombo;
    public static ComboManager instance = null;

    void Awake() {
        instance = this;
        comboCirclePooler = new ObjectPooler(comboCirclePrefab, 5, true);
    }

    void OnEnable() {
        GameController.OnGameStart += NewCombo;
        Block.OnDestroy += OnBlockDestroy;
    }

    void OnDisable() {
        GameController.OnGameStart -= NewCombo;
        Block.OnDestroy -= OnBlockDestroy;
    }

    public void NewCombo()
    {
        for (int i = 0; i < comboBlocks.Count; i++)
        {
            comboBlocks[i].gameObject.SetActive(false);
        }
        blocksRequired.Clear();
        currentComboIndex = 0;

        List<BlockType> blockTypesAllowed = GameController.instance.BlockTypesAllowed;
        UpdateTriangle();
        Vector3 punchAmount = new Vector3(1.2f, 1.2f, 1.2f);
        for (int i = 0; i < numBlocks; i++)
        {
            // Each slot draws on its own, so one type can appear more than once.
            int random = Random.Range(0, blockTypesAllowed.Count);
            blocksRequired.Add(blockTypesAllowed[random]);
            GameObject comboBlock = comboBlocks[i];
            comboBlock.GetComponent<Image>().sprite = GameController.instance.BlockSprites[blockTypesAllowed[random]];
            comboBlock.GetComponent<Image>().color = GameController.instance.BlockColors[blockTypesAllowed[random]];
            comboBlock.SetActive(true);
            iTween.PunchScale(comboBlock, iTween.Hash("amount", punchAmount, "time", 0.9f, "delay", 0f));
        }
    }

    void OnBlockDestroy(Block block, Projectile projectile)
    {
        // NewCombo must have run first, or blocksRequired is empty and this index throws.
        if (block.BlockType == blocksRequired[currentComboIndex])
        {
            ComboCircle(block.transform.position, block.SpriteRenderer.color);
            comboBlocks[currentComboIndex].GetComponent<Image>().color = Color.white;
            currentComboIndex++;

            if (currentComboIndex >= blocksRequired.Count)
            {
                SoundManager.instance.PlaySingle(comboSound, Random.Range(0.9f, 1.0f));
                Combo();
            }

            UpdateTriangle();
        }
        else if (currentComboIndex > 0 && blocksRequired[currentComboIndex - 1] != block.BlockType)
        {
            currentComboIndex = 0;
            for (int i = 0; i < blocksRequired.Count; i++)
            {
                comboBlocks[i].GetComponent<Image>().color = GameController.instance.BlockColors[blocksRequired[i]];
            }

            UpdateTriangle();
        }
    }

    void ComboCircle(Vector3 pos, Color32 color)
    {
        GameObject ps = comboCirclePooler.PooledObject();
        ps.GetComponent<SpriteRenderer>().color = color;
        ps.transform.position = pos;
        ps.SetActive(true);
    }

    void Combo()
    {
        // Achievements
        comboNumber++;
        if (comboNumber >= 15) {
            AchievementsHelper.Unlock15Combos();
        }

        numCombos++;
        // Captured before the length can grow, so the time bonus and event reflect the sequence
        // just finished.
        int comboBlocksCount = numBlocks;
        // The length grows after numBlocks squared completions at that length: 1 at length 1, 4 at
        // length 2, 9 at length 3.
        if (numCombos >= System.Math.Pow(numBlocks, 2))
        {
            numCombos = 0;
            numBlocks++;
            if (numBlocks > 6)
            {
                numBlocks = 6;
            }
        }
        // The third combo gives 30 points, the tenth 100.
        int comboPoints = comboNumber * 10;
        GameController.instance.AddPoints(comboPoints);

        if (GameController.instance.CanPlay)
        {
            GameController.instance.Timer.AddTime(comboBlocksCount);
        }

        if (OnCombo != null)
            OnCombo(comboPoints, comboBlocksCount);
            
        NewCombo();
    }

    public List<BlockType> BlocksRequired
    {
        get { return blocksRequired; }
    }

    public BlockType BlockTypeRequired()
    {
        return blocksRequired[currentComboIndex];
    }

    void UpdateTriangle() {
        for (int i = 0; i < triangles.Count; i++) {
            if (i == currentComboIndex) {
                triangles[i].SetActive(true);
            } else {
                triangles[i].SetActive(false);
            }
        }
    }
}
