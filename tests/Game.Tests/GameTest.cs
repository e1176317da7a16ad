/*
 * Base class for the game's tests. The constructor resets the static engine and game state and
 * points persistent data at a fresh temporary folder, and Dispose clears the engine and ends the
 * save helpers' test mode. The helpers drive the game through Program's text commands: click, tap
 * and wait. Because so much of this state is static, the assembly attribute turns off parallel
 * test runs.
 */
using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test gets an empty engine, its own data folder and the save helpers' test files.</summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            EngineHost.Clear();
            // Reset because tests such as the slowdown power change the time scale, which is
            // static.
            Time.timeScale = 1;
            Application.quitRequested = false;
            // A new temporary folder for every test keeps saved credits, powers and options from
            // leaking between tests.
            Application.persistentDataPath = Directory.CreateTempSubdirectory("game-tests").FullName;
            SaveHelper.StartTest();
            SavePowersHelper.StartTest();
            SaveProductHelper.StartTest();
            GameData.isARestart = false;
            GameData.isTutorial = false;
            // A fixed seed makes random choices repeatable from run to run, such as the power a
            // special block carries.
            UnityEngine.Random.InitState(7);
        }

        public void Dispose()
        {
            EngineHost.Clear();
            SaveHelper.EndTest();
            SavePowersHelper.EndTest();
            SaveProductHelper.EndTest();
        }

        /// <summary>Forgets what the save helpers hold, as a new run of the program would.</summary>
        protected static void RestartProgram()
        {
            SaveHelper.Flush();
            SavePowersHelper.Flush();
            SaveProductHelper.Flush();
        }

        protected static void Load()
        {
            // Clearing before each load lets a test load the scene twice and still see one copy of
            // each object. The frame then runs its start-up.
            EngineHost.Clear();
            Scenes.Load("Game");
            EngineHost.Frame();
        }

        protected static void Run(string command) { Program.Run(command); }

        protected static void Wait(float seconds) { Program.Wait(seconds); }

        protected static GameObject Obj(string name) { return Program.Find(name); }

        protected static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

        protected static void StartRound()
        {
            Load();
            // A round starts with two clicks: the menu canvas's StartGame trigger, then
            // GameController.StartGame.
            Run("click Canvas SetTrigger StartGame");
            Run("click GameController StartGame");
        }

        protected static Block Spawned(BlockType type, float x = 0)
        {
            // Takes a block from the pool for that type and places it at x on the line y = 0. The
            // tests run a frame afterwards when the block must count as visible.
            GameObject go = GameController.instance.BlocksPoolers[type].PooledObject();
            go.transform.position = new Vector3(x, 0, 0);
            go.SetActive(true);
            return go.GetComponent<Block>();
        }

        /// <summary>What a ball hitting a block does (Projectile.OnCollisionEnter2D).</summary>
        protected static void Hit(Block block)
        {
            block.ProjectileCollision(ProjectilesPooler.instance.Projectile().GetComponent<Projectile>());
        }

        protected static void Hit(BlockType type) { Hit(Spawned(type)); }

        /// <summary>Taps above the lowest visible block and lets the ball fall.</summary>
        protected static void ShootLowest()
        {
            // Picks the visible block with the lowest y. With none, the tap goes to x 0.
            Block block = GameController.instance.InGameBlocks.Where(b => b.SpriteRenderer.isVisible)
                .OrderBy(b => b.transform.position.y).FirstOrDefault();
            Vector3 p = block == null ? Vector3.zero : block.transform.position;
            // Invariant formatting keeps a dot as the decimal separator whatever the current
            // culture is.
            Run(FormattableString.Invariant($"tap {p.x} 0"));
            Program.Wait(0.4f);
        }
    }
}
