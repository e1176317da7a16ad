/*
 * Checks the save layer without loading a scene. Values written through SaveHelper,
 * SaveProductHelper and SavePowersHelper are read back after RestartProgram, and the helpers'
 * caps, fallbacks and test-file handling are exercised.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SavingTests : GameTest
    {
        [Fact]
        public void ProgressSurvivesARestartOfTheProgram()
        {
            SaveHelper.SaveBestScore(120);
            SaveHelper.AddCredits(30);
            // Records one game and one game without a video, so both counters read 1 afterwards.
            SaveHelper.AddGame();
            SaveHelper.AddGameWithoutAd();
            SaveHelper.SaveTutorialPlayed();
            SaveProductHelper.Unlock("square");
            // The square ball is unlocked first so that it can be stored as the current ball.
            SaveHelper.SaveCurrentProjectile("square");
            // Two upgrades raise explosion to level 2.
            SavePowersHelper.UpgradePower("explosion");
            SavePowersHelper.UpgradePower("explosion");
            RestartProgram();

            Assert.Equal(120, SaveHelper.BestScore());
            Assert.Equal(30, SaveHelper.Credits());
            Assert.Equal(1, SaveHelper.NumGames());
            Assert.Equal(1, SaveHelper.GamesWhithoutAd());
            Assert.True(SaveHelper.TutorialPlayed());
            Assert.Equal("square", SaveHelper.CurrentProjectile());
            Assert.Equal(2, SavePowersHelper.PowerLevel("explosion"));
            Assert.True(SaveProductHelper.IsUnlock("square"));
        }

        [Fact]
        public void TestSavesAreKeptApartAndRemoved()
        {
            SaveHelper.AddCredits(5);
            string file = SaveHelper.SaveFile();
            // Test runs write to a file with their own name, apart from a normal save.
            Assert.EndsWith("sb_sv__TEST_save.dat", file);
            Assert.True(File.Exists(file));
            // EndTest deletes the test save, and the StartTest at the end puts test mode back for
            // the rest of the run.
            SaveHelper.EndTest();
            Assert.False(File.Exists(file));
            Assert.False(File.Exists(SaveHelper.SaveFile()));
            SaveHelper.StartTest();
        }

        [Fact]
        public void CreditsStayBetweenZeroAndTheCap()
        {
            // Adding 50 over the cap stores just the cap. Subtracting one more than the cap stops
            // at 0 instead of going negative.
            SaveHelper.AddCredits(Constants.MAX_CREDITS + 50);
            Assert.Equal(Constants.MAX_CREDITS, SaveHelper.Credits());
            SaveHelper.SubstractCredits(Constants.MAX_CREDITS + 1);
            Assert.Equal(0, SaveHelper.Credits());
        }

        [Fact]
        public void PowerLevelsStopAtFour()
        {
            // Six upgrades stop at level 4.
            for (int i = 0; i < 6; i++) SavePowersHelper.UpgradePower("target");
            Assert.Equal(4, SavePowersHelper.PowerLevel("target"));
        }

        [Fact]
        public void TheCurrentBallFallsBackToTheSimpleBallWhenNotOwned()
        {
            // Storing a ball that is not unlocked reads back as simpleball.
            SaveHelper.SaveCurrentProjectile("rainbow");
            Assert.Equal("simpleball", SaveHelper.CurrentProjectile());
            SaveProductHelper.Unlock("rainbow");
            SaveHelper.SaveCurrentProjectile("rainbow");
            // Restarting product test mode drops the unlock, so the stored rainbow is no longer
            // owned and the read falls back again.
            SaveProductHelper.EndTest();
            SaveProductHelper.StartTest();
            Assert.Equal("simpleball", SaveHelper.CurrentProjectile());
        }
    }
}
