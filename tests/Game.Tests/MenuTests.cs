/*
 * Menu and tutorial tests, run against the loaded Game scene through Program's click, tap and wait
 * commands. They cover the whole tutorial, buying and choosing balls, the unlock of the target
 * power at six balls, page flips, power upgrades, and sound options kept across a reload. Step
 * reads the tutorial's on-screen text, and AssertStep compares it with the localized step string
 * in upper case.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        static string Step()
        {
            return Obj("Tutorial").transform.Find("TutorialText").GetComponent<Text>().text;
        }

        static void AssertStep(int step)
        {
            Assert.Equal(Lang.Str("tutorial_step_" + step).ToUpper(), Step());
        }

        static void Continue(int nextStep)
        {
            // Expects the continue button to exist after 2.1 s. Clicking it must then show the
            // given step.
            Wait(2.1f);
            Assert.NotNull(Obj("ContinueButton"));
            Run("click Tutorial Continue");
            AssertStep(nextStep);
        }

        /// <summary>
        /// The effects source. The stub's played list records each clip name, so the last entry is
        /// the most recent sound.
        /// </summary>
        static AudioSource Efx { get { return Obj("Efx").GetComponent<AudioSource>(); } }

        [Fact]
        public void AFirstTimePlayerGoesThroughEveryTutorialStepIntoTheRealGame()
        {
            Load();
            Run("click GameController StartTutorial");
            Wait(0.1f);
            Assert.True(GameData.isTutorial);
            // The tutorial opens at step -1, before step 0.
            AssertStep(-1);
            Continue(0);
            Continue(1);
            // A single shot moves the tutorial from step 1 to step 2.
            Run("tap 0 0");
            AssertStep(2);
            // Five hits on blue blocks are expected to reach step 3.
            for (int i = 0; i < 5; i++) Hit(Spawned(BlockType.BLUE));
            AssertStep(3);
            Continue(4);
            Continue(5);
            // Step 5 starts the player with 60 balls.
            Assert.Equal("60", Text("Balls"));
            // Adds points one at a time while the score is 20 or less. Step 5 must hold
            // throughout, and step 6 appears once the score reaches 21.
            do
            {
                AssertStep(5);
                GameController.instance.AddPoints(1);
            }
            while (GameController.instance.Score <= 20);
            AssertStep(6);
            Continue(7);
            Continue(8);
            int combos = 0;
            // Counts combos through the static OnCombo event. The handler is removed right after,
            // so it does not outlive this test.
            ComboManager.ComboAction count = (points, blocks) => combos++;
            ComboManager.OnCombo += count;
            // Keeps hitting blocks of the colour the combo manager asks for while step 8 is shown,
            // with a cap of 100 hits. Exactly 3 combos are expected before step 9.
            for (int i = 0; i < 100 && Step() == Lang.Str("tutorial_step_8").ToUpper(); i++) Hit(Spawned(ComboManager.instance.BlockTypeRequired()));
            ComboManager.OnCombo -= count;
            Assert.Equal(3, combos);
            AssertStep(9);
            Continue(10);
            Wait(1.1f);
            // 1.1 s after step 10 an active blue special block is expected, and hitting it leads
            // to step 11.
            Hit(EngineHost.SceneObjects().First(g => g.activeSelf && g.name == "SpecialBlockBLUE(Clone)").GetComponent<Block>());
            AssertStep(11);
            Continue(12);
            Continue(13);
            Wait(2.1f);
            // The last step's button reads "Play" instead of continue.
            Assert.Equal("Play", Obj("ContinueButton").GetComponentInChildren<Text>().text);
            Run("click Tutorial Continue");
            Wait(0.5f);

            // Leaving the tutorial must end tutorial mode, remove the Tutorial object, allow play,
            // leave credits equal to the credit power's level, and record that the tutorial was
            // played.
            Assert.False(GameData.isTutorial);
            Assert.Null(Obj("Tutorial"));
            Assert.True(GameController.instance.CanPlay);
            Assert.Equal(SavePowersHelper.PowerLevel("credit"), SaveHelper.Credits());
            Assert.True(SaveHelper.TutorialPlayed());
        }

        [Fact]
        public void PowersAreNotUpgradedDuringTheTutorial()
        {
            GameData.isTutorial = true;
            SavePowersHelper.UpgradePower("explosion");
            // The flag is static, so it is reset before the assert can fail.
            GameData.isTutorial = false;
            Assert.Equal(0, SavePowersHelper.PowerLevel("explosion"));
        }

        [Fact]
        public void BallsAreBoughtWithEnoughCreditsAndChosenForTheNextRound()
        {
            SaveHelper.AddCredits(120);
            Load();
            // With 120 credits, buying ball #3 is expected to cost 50, leaving 70 and making 2 of
            // 14 balls owned.
            Run("click BallProduct(Clone)#3 Buy");
            Assert.Equal(70, SaveHelper.Credits());
            Assert.Equal("2/14", Text("BallsOwned"));
            Assert.True(SaveProductHelper.IsUnlock("square"));
            Assert.Equal("buy", Efx.played.Last());

            // Ball #12 costs more than the 70 left: credits stay, it stays locked, and the refusal
            // sound plays.
            Run("click BallProduct(Clone)#12 Buy");
            Assert.Equal(70, SaveHelper.Credits());
            Assert.False(SaveProductHelper.IsUnlock("fireball"));
            Assert.Equal("cant_buy", Efx.played.Last());
            // Expects the refused buy to move the camera away from its rest position (0, 0, -10).
            Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);

            // Clicking Buy on a ball already owned selects it for play and tints its panel gold
            // (255, 215, 0).
            Run("click BallProduct(Clone)#3 Buy");
            Assert.Equal("square", SaveHelper.CurrentProjectile());
            Assert.Equal(new Color32(255, 215, 0, 255), (Color32)Obj("BallProduct(Clone)#3").GetComponent<Image>().color);
            StartRound();
            Run("tap 0 0");
            // The next round's shot spawns the chosen ball's prefab.
            Assert.Contains(EngineHost.SceneObjects(), g => g.activeInHierarchy && g.name == "square(Clone)");
        }

        [Fact]
        public void SixBallsOwnedUnlockTheTargetPower()
        {
            SaveHelper.AddCredits(1000);
            Load();
            // Buys balls #2 to #5. With the starting ball that makes 5 owned, and the target power
            // is still locked.
            for (int i = 2; i <= 5; i++) Run("click BallProduct(Clone)#" + i + " Buy");
            Assert.Equal(0, SavePowersHelper.PowerLevel("target"));
            Run("click BallProduct(Clone)#6 Buy");
            Assert.Equal("6/14", Text("BallsOwned"));
            // The sixth ball owned is expected to unlock the target power at level 1 and show its
            // icon in a popup.
            Assert.Equal(1, SavePowersHelper.PowerLevel("target"));
            Assert.Equal("target_icon", Obj("Popup").GetComponentInChildren<Image>().sprite.name);
            Run("click CollectionPaginator SetPage 1");
            // Page 1 holds the power panels, and the fifth one is expected to show the target
            // power.
            Assert.Equal("LVL 1", Obj("PowerPanel(Clone)#5").transform.Find("Active/Level").GetComponent<Text>().text);
            Wait(3.1f);
            // The popup is expected to be gone within 3.1 s.
            Assert.Null(Obj("Popup"));
        }

        [Fact]
        public void ThePagesFlip()
        {
            Load();
            Run("click CollectionPaginator SetPage 1");
            // Page 1 is expected to remove the balls viewport and show the powers viewport. The
            // scroll rect's content becomes the powers content.
            Assert.Null(Obj("BallsViewport"));
            Assert.NotNull(Obj("PowersViewport"));
            // As asserted, the bottom line stays on the balls tab and is off on the powers tab
            // after the flip.
            Assert.True(Obj("BallsTab").transform.Find("BottomLine").gameObject.activeSelf);
            Assert.False(Obj("PowersTab").transform.Find("BottomLine").gameObject.activeSelf);
            Assert.Same(Obj("PowersViewport").transform.Find("Content"), Obj("CollectionPaginator").GetComponent<ScrollRect>().content);
            Assert.Equal("flip_page", Efx.played.Last());
        }

        [Fact]
        public void PowerPanelsShowTheLevelAndUpgradeUpToFour()
        {
            SaveHelper.AddCredits(60);
            Load();
            Run("click CollectionPaginator SetPage 1");
            Transform credit = Obj("PowerPanel(Clone)").transform, explosion = Obj("PowerPanel(Clone)#2").transform;
            // Local helper that reads the Text under a path in one panel.
            string Label(Transform panel, string path) { return panel.Find(path).GetComponent<Text>().text; }
            Assert.Equal(Lang.Str("explosion_condition").ToUpper(), Label(explosion, "Passive/Condition"));
            Assert.Equal("LVL 1", Label(credit, "Active/Level"));
            // Cost text is the price, a newline and the credit sprite tag. Level 1 to 2 costs 50.
            Assert.Equal("50\n<sprite=0>", credit.Find("Active/UpgradeButton/Cost").GetComponent<TMPro.TextMeshProUGUI>().text);

            Run("click PowerPanel(Clone) BuyPowerUpgrade");
            // 60 - 50 leaves 10 credits. The panel then shows level 2, its description, a cost of
            // 100 and two lit bars.
            Assert.Equal(10, SaveHelper.Credits());
            Assert.Equal("LVL 2", Label(credit, "Active/Level"));
            Assert.Equal(Lang.Str("credit_desc_2").ToUpper(), Label(credit, "Active/Description"));
            Assert.Equal("100\n<sprite=0>", credit.Find("Active/UpgradeButton/Cost").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(2, credit.GetComponentsInChildren<Image>().Count(i => i.name.StartsWith("Bar") && i.enabled));

            // With 10 credits the 100 upgrade is refused: the level stays at 2 and the refusal
            // sound plays.
            Run("click PowerPanel(Clone) BuyPowerUpgrade");
            Assert.Equal(2, SavePowersHelper.PowerLevel("credit"));
            Assert.Equal("cant_buy", Efx.played.Last());

            SaveHelper.AddCredits(300);
            Run("click PowerPanel(Clone) BuyPowerUpgrade");
            Run("click PowerPanel(Clone) BuyPowerUpgrade");
            // 310 credits pay 100 for level 3 and then 200 for level 4, leaving 10. At level 4 the
            // upgrade button hides and the max level mark shows.
            Assert.Equal(10, SaveHelper.Credits());
            Assert.Equal("LVL 4", Label(credit, "Active/Level"));
            Assert.False(credit.Find("Active/UpgradeButton").gameObject.activeSelf);
            Assert.True(credit.Find("Active/MaxLevel").gameObject.activeSelf);
        }

        [Fact]
        public void OptionsMuteAndUnmuteAndHoldOnTheNextRun()
        {
            Load();
            Run("click OptionsButtons SoundClicked");
            // Muting sound sets the effects volume to 0 and swaps the icon. A second click
            // restores volume 1.
            Assert.Equal(0, Efx.volume);
            Assert.Equal("no_sound", Obj("sound").GetComponent<Image>().sprite.name);
            Run("click OptionsButtons SoundClicked");
            Assert.Equal(1, Efx.volume);
            Assert.Equal("sound", Obj("sound").GetComponent<Image>().sprite.name);
            Run("click OptionsButtons MusicClicked");
            Run("click OptionsButtons RainSoundClicked");

            // Load clears the engine but keeps the test's data folder, so the muted music and rain
            // must come back from saved settings.
            Load();
            Assert.Equal(0, Obj("Music").GetComponent<AudioSource>().volume);
            Assert.Equal(0, Obj("Rain").GetComponent<AudioSource>().volume);
            Assert.Equal(1, Efx.volume);
            Assert.Equal("no_music", Obj("music").GetComponent<Image>().sprite.name);
            Assert.Equal("no_rainSound", Obj("rainSound").GetComponent<Image>().sprite.name);
        }
    }
}
