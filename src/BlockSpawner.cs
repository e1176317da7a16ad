/*
 * Places a block from GameController's pools at a random point along one screen edge and launches
 * it with a random impulse. Each spawn draws one of three kinds: a special block with a weighted
 * random power effect, a special block with the first unlocked effect, or a plain block of the
 * requested type. For the special kinds, the effect becomes a child of the block and its icon is
 * copied onto the block's child named Power. The direction setting decides whether blocks are
 * thrown upward from a horizontal line or sideways from a vertical one.
 */
using UnityEngine;

public class BlockSpawner : MonoBehaviour
{
    enum BlockSpawnerDirection
    {
        HORIZONTAL,
        VERTICAL
    }

    [SerializeField] BlockSpawnerDirection direction = BlockSpawnerDirection.HORIZONTAL;
    [SerializeField] float impulsionMin = 300f;
    [SerializeField] float impulsionMax = 1000f;
    /// <summary>
    /// Reused on every spawn; both components are overwritten in Spawn before use.
    /// </summary>
    Vector2 impulsion = new Vector2(0, 500);
    int numPowersUnlocked = 0;
    /// <summary>
    /// Passed to RandomHelper.Choose; only a result of 1 adds a cross component to the impulse.
    /// </summary>
    float[] horizontalXImpulsionProbabilities = new float[] { 80.0f, 20.0f };
    float[] verticalYImpulsionProbabilities = new float[] { 80.0f, 20.0f };

    void Awake() {
        var powers = SavePowersHelper.Powers();
        // More unlocked powers raise the chance of a special block in SpawnBlock.
        numPowersUnlocked = powers.Count;
    }

    public void SpawnBlock(BlockType blockType)
    {
        // With no powers unlocked a special block needs a roll of 0, 1 in 600; with 3 unlocked it
        // is 4 in 600. Failing that, a separate 1 in 250 roll gives the other special kind.
        int randomChance = Random.Range(0, 600);
        if (randomChance < 1 + numPowersUnlocked)
        {
            SpawnSpecialBlock(blockType);
        } else if (Random.Range(0, 250) < 1) {
            SpawnCreditBlock(blockType);
        } else
        {
            GameObject block = GameController.instance.BlocksPoolers[blockType].PooledObject();
            Spawn(block);
        }

    }

    public void SpawnSpecialBlock(BlockType blockType)
    {
        GameObject block = GameController.instance.SpecialBlocksPoolers[blockType].PooledObject();
        GameObject specialEffect = SpecialEffectsManager.instance.SpecialEffect();
        specialEffect.transform.SetParent(block.transform);
        specialEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
        SpriteRenderer powerSprite = block.transform.Find("Power").GetComponent<SpriteRenderer>();
        powerSprite.sprite = specialEffect.GetComponent<SpecialEffect>().Icon;

        Spawn(block);
    }

    void SpawnCreditBlock(BlockType blockType)
    {
        GameObject block = GameController.instance.SpecialBlocksPoolers[blockType].PooledObject();
        GameObject specialEffect = SpecialEffectsManager.instance.SpecialEffectByIndex(0);
        specialEffect.transform.SetParent(block.transform);
        specialEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
        SpriteRenderer powerSprite = block.transform.Find("Power").GetComponent<SpriteRenderer>();
        powerSprite.sprite = specialEffect.GetComponent<SpecialEffect>().Icon;

        Spawn(block);
    }

    void Spawn(GameObject block)
    {
        // A null from the pooler is skipped, so nothing spawns.
        if (block != null)
        {
            Vector3 pos;
            if (direction == BlockSpawnerDirection.HORIZONTAL)
            {
                pos = ScreenHelper.RandomXRangePoint(0.15f, 0.85f);
                pos.y = transform.position.y;

                int choose = RandomHelper.Choose(horizontalXImpulsionProbabilities);
                impulsion.x = 0.0f;
                if (choose == 1)
                {
                    // With the defaults 300 and 1000, fMax is 700, so the sideways push falls
                    // between -140 and 140.
                    float fMax = Mathf.Abs(impulsionMin - impulsionMax);
                    impulsion.x = Random.Range(-fMax, fMax) / 5f;
                }
                impulsion.y = Random.Range(impulsionMin, impulsionMax);
            }
            else
            {
                pos = ScreenHelper.RandomYRangePoint(0.3f, 0.9f);
                pos.x = transform.position.x;

                impulsion.x = Random.Range(impulsionMin, impulsionMax);
                int choose = RandomHelper.Choose(verticalYImpulsionProbabilities);
                impulsion.y = 0.0f;
                if (choose == 1)
                {
                    float fMax = Mathf.Abs(impulsionMin - impulsionMax);
                    impulsion.y = Random.Range(-fMax, fMax) / 5f;
                }
            }

            // z is forced to 0 so the block sits on the 2D plane whatever the spawner's depth.
            pos.z = 0f;
            block.transform.position = pos;
            block.SetActive(true);
            block.GetComponent<Rigidbody2D>().AddForce(impulsion);
        }
    }
}
