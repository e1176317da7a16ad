/*
 * Tests of the in-round powers (credit, slowdown, infinite, target and explosion) and of which
 * powers special blocks may carry. Each test levels its powers through
 * SavePowersHelper.UpgradePower before the round starts. Special blocks are spawned until one
 * carries the wanted power, and results are read from scores, time scale, music pitch, ball counts
 * and block counts.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PowerTests : GameTest
    {
        static void Unlock(string power, int level)
        {
            // Each call raises the level by one, so a power that starts locked at 0 ends at level.
            for (int i = 0; i < level; i++) SavePowersHelper.UpgradePower(power);
        }

        /// <summary>Special blocks come until one carries the power, which is then hit.</summary>
        static void HitSpecialBlockWith(string power)
        {
            // Each spawn may carry a different power, so it tries up to 40 times. It hits the
            // first active block in the scene whose effect matches, after checking that the block
            // shows that power's icon.
            for (int i = 0; i < 40; i++)
            {
                GameController.instance.SpawnSpecialBlock(BlockType.PURPLE);
                SpecialEffect effect = EngineHost.SceneObjects().Select(g => g.GetComponent<SpecialEffect>())
                    .FirstOrDefault(e => e != null && e.gameObject.activeInHierarchy && e.PowerId == power);
                if (effect == null) continue;
                Block block = effect.GetComponentInParent<Block>();
                Assert.Equal(power + "_icon", block.transform.Find("Power").GetComponent<SpriteRenderer>().sprite.name);
                Hit(block);
                return;
            }
            Assert.Fail("no special block with " + power);
        }

        static int BallsUsedByATap()
        {
            // Reads the balls counter before and after one tap. 0 means the shot was free.
            int before = int.Parse(Text("Balls"));
            Run("tap 0 0");
            return before - int.Parse(Text("Balls"));
        }

        static List<string> Offered(int count)
        {
            var ids = new List<string>();
            for (int i = 0; i < count; i++)
            {
                GameObject effect = SpecialEffectsManager.instance.SpecialEffect();
                ids.Add(effect.GetComponent<SpecialEffect>().PowerId);
                // Destroyed at once so that the offered effects do not pile up in the scene while
                // they are counted.
                Object.DestroyImmediate(effect);
            }
            return ids;
        }

        [Fact]
        public void TheCreditPowerShowsItsCreditsAndAddsThemAtGameOver()
        {
            Unlock("credit", 3);
            StartRound();
            HitSpecialBlockWith("credit");
            // Credit at level 3 shows "+3" with the credit sprite and counts 3 credits earned.
            Assert.Equal("+3 <sprite=0>", Obj("TextInGame(Clone)").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(3, CreditPower.instance.CreditsEarned);
            GameController.instance.GameOver();
            // Game over is expected to leave 4 to 7 credits, more than the 3 the power earned.
            Assert.InRange(SaveHelper.Credits(), 4, 7);
        }

        [Fact]
        public void TheSlowdownPowerSlowsTimeAndMusicForItsDuration()
        {
            Unlock("slowdown", 2);
            StartRound();
            HitSpecialBlockWith("slowdown");
            // Slowdown at level 2 sets both the time scale and the music pitch to 0.36.
            Assert.Equal(0.36f, Time.timeScale);
            Assert.Equal(0.36f, Obj("Music").GetComponent<AudioSource>().pitch);
            // 1.5 / 0.36 is about 4.17 and 0.2 / 0.36 about 0.56. At the slowed rate the waits
            // match 1.5 and 1.7 game seconds, so the effect must end between the two and restore
            // 1.
            Wait(1.5f / 0.36f);
            Assert.Equal(0.36f, Time.timeScale);
            Wait(0.2f / 0.36f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, Obj("Music").GetComponent<AudioSource>().pitch);
        }

        [Fact]
        public void TheInfinitePowerLetsBallsGoUncountedForLevelPlusOneSeconds()
        {
            Unlock("infinite", 1);
            StartRound();
            HitSpecialBlockWith("infinite");
            // Infinite at level 1 gives level + 1 = 2 seconds. A tap inside that time costs no
            // ball, and one after it costs one.
            Assert.Equal(2f, InfiniteBallsCircle.instance.TimeLeft);
            Assert.Equal(0, BallsUsedByATap());
            Wait(2f);
            Assert.Equal(1, BallsUsedByATap());
        }

        [Fact]
        public void TheTargetPowerHitsAsManyBlocksAsItsLevelTheRequiredColourFirst()
        {
            Unlock("target", 3);
            StartRound();
            HitSpecialBlockWith("target");
            Assert.True(TargetPower.instance.PowerIsEnabled);
            BlockType wanted = ComboManager.instance.BlockTypeRequired();
            // Four green blocks go at x = -2, -1, 0 and 1, and one of the required type at x = 2.
            // The frame then lets them count as in view.
            for (int i = 0; i < 4; i++) Spawned(BlockType.GREEN, -2 + i);
            Spawned(wanted, 2);
            EngineHost.Frame();
            var hits = new List<BlockType>();
            Block.BlockAction record = (b, p) => hits.Add(b.BlockType);
            Block.OnDestroy += record;
            Run("tap 0 0");
            // While the target shots run, play is blocked and the round timer does not move for
            // 0.5 s.
            Assert.False(GameController.instance.CanPlay);
            float left = GameController.instance.Timer.TimeLeft;
            Wait(0.5f);
            Assert.Equal(left, GameController.instance.Timer.TimeLeft);
            Wait(4f);
            Block.OnDestroy -= record;
            // Level 3 hits exactly 3 blocks, and the first of them must be of the required colour.
            // Afterwards play resumes and the power switches off.
            Assert.Equal(3, hits.Count);
            Assert.Equal(wanted, hits[0]);
            Assert.True(GameController.instance.CanPlay);
            Assert.False(TargetPower.instance.PowerIsEnabled);
        }

        [Theory]
        [InlineData(1, 2, 2)]
        [InlineData(2, 4, 2)]
        [InlineData(3, 8, 2)]
        [InlineData(4, 8, 3)]
        public void TheExplosionDestroysAShareOfTheBlocksInView(int level, int destroyed, int points)
        {
            Unlock("explosion", level);
            StartRound();
            // Eight green blocks go at x = -2 to 1.5 in steps of 0.5.
            for (int i = 0; i < 8; i++) Spawned(BlockType.GREEN, -2 + i * 0.5f);
            EngineHost.Frame();
            Assert.Equal(8, GameController.instance.InGameBlocks.Count);
            HitSpecialBlockWith("explosion");
            Assert.Equal(8 - destroyed, GameController.instance.InGameBlocks.Count);
            // The special block itself scores 1, then each destroyed block adds its points. Level
            // 1 gives 1 + 2 × 2 = 5, and level 4 gives 1 + 8 × 3 = 25.
            Assert.Equal(1 + destroyed * points, GameController.instance.Score);
            EngineHost.Frame();
            // After the explosion the camera is expected away from (0, 0, -10).
            Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        }

        /// <summary>The block comes into view, where its collider turns on, then falls into the Void.</summary>
        static void LoseInTheVoid(GameObject block)
        {
            block.transform.position = Vector3.zero;
            // A frame at the origin puts the block in view before it is moved onto the Void.
            EngineHost.Frame();
            block.transform.position = Obj("Void").transform.position;
            Wait(0.1f);
        }

        /// <summary>The same pooled special block is spawned until it carries the power.</summary>
        static SpecialEffect[] SpawnSpecialBlockWith(GameObject block, string power)
        {
            for (int i = 0; i < 40; i++)
            {
                GameController.instance.SpawnSpecialBlock(BlockType.PURPLE);
                // Relies on the pool handing back this same block. When the power is missing, the
                // block is lost again so the next spawn can reuse it.
                SpecialEffect[] effects = block.GetComponentsInChildren<SpecialEffect>();
                if (effects.Any(e => e.PowerId == power)) return effects;
                LoseInTheVoid(block);
            }
            Assert.Fail("no special block with " + power);
            return null;
        }

        [Fact]
        public void ASpecialBlockLostInTheVoidComesBackWithOnlyItsNewPower()
        {
            Unlock("explosion", 1);
            StartRound();
            GameObject block = GameController.instance.SpecialBlocksPoolers[BlockType.PURPLE].PooledObject();
            SpawnSpecialBlockWith(block, "explosion");
            LoseInTheVoid(block);
            Assert.False(block.activeSelf);

            SpecialEffect[] effects = SpawnSpecialBlockWith(block, "credit");
            // The block must carry only the new credit effect, with nothing left over from its
            // earlier explosion.
            Assert.Single(effects);
            for (int i = 0; i < 8; i++) Spawned(BlockType.GREEN, -2 + i * 0.5f);
            EngineHost.Frame();
            Hit(block.GetComponent<Block>());
            // A score of 1 shows that no green block was destroyed, so the old explosion did not
            // fire. Credit at its starting level earns 1.
            Assert.Equal(1, GameController.instance.Score);
            Assert.Equal(1, CreditPower.instance.CreditsEarned);
        }

        [Fact]
        public void OnlyUnlockedPowersAreOfferedAndNoneThatIsRunning()
        {
            Unlock("slowdown", 1);
            Unlock("target", 1);
            Unlock("infinite", 1);
            StartRound();
            List<string> all = Offered(60);
            // Over 60 offers, exactly the four unlocked powers appear, credit among them without
            // an explicit unlock.
            Assert.Equal(new[] { "credit", "infinite", "slowdown", "target" }, all.Distinct().OrderBy(s => s));
            // Index 1 of the manager's list is expected to be slowdown.
            Assert.Equal("slowdown", SpecialEffectsManager.instance.SpecialEffectByIndex(1).GetComponent<SpecialEffect>().PowerId);

            // Infinite time left, a slowed time scale and an enabled target each mark a power as
            // running. With all three running, only credit may be offered.
            InfiniteBallsCircle.instance.AddTime(1);
            Time.timeScale = 0.5f;
            TargetPower.instance.EnablePower();
            Assert.DoesNotContain(Offered(40), id => id != "credit");

            Time.timeScale = 1;
            // In tutorial mode, every offer is credit.
            GameData.isTutorial = true;
            Assert.All(Offered(20), id => Assert.Equal("credit", id));
            GameData.isTutorial = false;
        }

        [Fact]
        public void ALockedInfinitePowerIsOfferedOnceAfterAHighBestScore()
        {
            SaveHelper.SaveBestScore(1301);
            StartRound();
            // With infinite still locked and a best score of 1301, it is expected exactly once in
            // 200 offers.
            Assert.Equal(1, Offered(200).Count(id => id == "infinite"));
        }
    }
}
