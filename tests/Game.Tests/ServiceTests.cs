/*
 * Tests the game's links to ads, in-app purchases, Play Games and Android sharing through hooks on
 * those service classes. Advertisement.NextResult sets the next video's outcome,
 * StoreController.Last completes a purchase, Social.Reports logs the calls and
 * AndroidJavaObject.LastStartedIntent keeps the last intent. Helper methods end a round early,
 * force the out-of-balls popup, or build the post-round video offer, so each test starts from that
 * state. Tests that change the video outcome set it back to Finished in a finally block, so later
 * tests see finished videos.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ServiceTests : GameTest
    {
        /// <summary>
        /// The canvas animator's EndGame parameter shows which post-round panel was chosen.
        /// </summary>
        static Animator Canvas() { return Obj("Canvas").GetComponent<Animator>(); }

        /// <summary>
        /// The label of a button: the Text on the child named Text.
        /// </summary>
        static Text Child(string parent) { return Obj(parent).transform.Find("Text").GetComponent<Text>(); }

        static void EndRound()
        {
            // Taking 60 s off the timer lets the next frame end the round without waiting it out.
            GameController.instance.Timer.AddTime(-60);
            EngineHost.Frame();
        }

        /// <summary>Rounds where the last ball goes with 58 s left, until the 1 in 4 roll opens the popup.</summary>
        static void OpenBallsPopup()
        {
            // Reflection reaches the private ball counter so it can be set to one.
            FieldInfo balls = typeof(Shooter).GetField("projectilesNum", BindingFlags.Instance | BindingFlags.NonPublic);
            // Tries up to 40 rounds, each firing its single ball with a tap and waiting 2.1 s,
            // because the popup opens on a random roll.
            for (int i = 0; i < 40 && Obj("ProjectilesRewardedAdPopup") == null; i++)
            {
                StartRound();
                balls.SetValue(Obj("Shooter").GetComponent<Shooter>(), 1);
                Run("tap 0 0");
                Wait(2.1f);
            }
            Assert.NotNull(Obj("ProjectilesRewardedAdPopup"));
            // While the popup is shown, the round is neither over nor playable.
            Assert.False(GameController.instance.IsGameOver);
            Assert.False(GameController.instance.CanPlay);
        }

        [Fact]
        public void OutOfBallsAWatchedVideoGivesTwentyMoreAndTheRoundGoesOn()
        {
            OpenBallsPopup();
            Run("click ProjectilesRewardedAdPopup ShowAd");
            // The label is the localized text filled with 20 and upper-cased.
            Assert.Equal(Lang.Str("you_got_projectiles", new List<string> { "20" }).ToUpper(), Child("ProjectilesRewardedAdPopup").text);
            Assert.Equal("20", Text("Balls"));
            // By 1.8 s the popup has closed and play resumes, and the timer runs again half a
            // second later.
            Wait(1.8f);
            Assert.True(GameController.instance.CanPlay);
            float left = GameController.instance.Timer.TimeLeft;
            Wait(0.5f);
            Assert.True(GameController.instance.Timer.TimeLeft < left);
            Assert.False(GameController.instance.IsGameOver);
        }

        [Theory]
        [InlineData(ShowResult.Skipped)]
        [InlineData(ShowResult.Failed)]
        [InlineData(null)]
        public void OutOfBallsASkippedFailedOrClosedVideoEndsTheRound(ShowResult? result)
        {
            OpenBallsPopup();
            try
            {
                // A null case stands for closing without watching, which needs no outcome, so
                // Finished is set for it.
                Advertisement.NextResult = result ?? ShowResult.Finished;
                Run("click ProjectilesRewardedAdPopup " + (result == null ? "Close" : "ShowAd"));
            }
            finally
            {
                Advertisement.NextResult = ShowResult.Finished;
            }
            // Any outcome other than a watched video ends the round with zero balls.
            Assert.True(GameController.instance.IsGameOver);
            Assert.Equal("0", Text("Balls"));
        }

        /// <summary>A round of 1100 points after four without a video: the video offer.</summary>
        static int EndRoundWithVideoOffer()
        {
            for (int i = 0; i < 4; i++) SaveHelper.AddGameWithoutAd();
            int before = SaveHelper.Credits();
            StartRound();
            GameController.instance.AddPoints(1100);
            EndRound();
            // EndGame 1 is the video offer. The credit difference is this round's payout n.
            Assert.Equal(1, Canvas().parameters["EndGame"]);
            return SaveHelper.Credits() - before;
        }

        [Fact]
        public void AWatchedVideoAfterTheRoundDoublesItsCredits()
        {
            int n = EndRoundWithVideoOffer();
            Text watch = Child("WatchVideoButton"), noThanks = Child("NoThanksButton");
            Run("click WatchVideoButton ShowAd");
            // A finished video doubles the payout from n to 2n. The buttons then show the earned n
            // and continue.
            Assert.Equal(2 * n, SaveHelper.Credits());
            Assert.Equal("+" + 2 * n + " <sprite=0>", Obj("CreditsEarned").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(Lang.Str("credits_earned", new List<string> { n.ToString() }).ToUpper(), watch.text);
            Assert.Equal(Lang.Str("continue").ToUpper(), noThanks.text);
        }

        [Fact]
        public void ASkippedVideoAfterTheRoundPaysNothing()
        {
            int n = EndRoundWithVideoOffer();
            Advertisement.NextResult = ShowResult.Skipped;
            try
            {
                Run("click WatchVideoButton ShowAd");
            }
            finally
            {
                Advertisement.NextResult = ShowResult.Finished;
            }
            // A skipped video leaves the payout at n and keeps the decline button.
            Assert.Equal(n, SaveHelper.Credits());
            Assert.NotNull(Obj("NoThanksButton"));
        }

        [Fact]
        public void AFailedVideoAfterTheRoundReloadsTheScene()
        {
            int n = EndRoundWithVideoOffer();
            GameController old = GameController.instance;
            Advertisement.NextResult = ShowResult.Failed;
            try
            {
                Run("click WatchVideoButton ShowAd");
            }
            finally
            {
                Advertisement.NextResult = ShowResult.Finished;
            }
            // The reload completes over a frame, after which a new controller exists and the
            // credits are still n.
            EngineHost.Frame();
            Assert.Equal(n, SaveHelper.Credits());
            Assert.NotSame(old, GameController.instance);
        }

        [Fact]
        public void AHighScoreAfterSevenGamesWithoutVideoAsksForARating()
        {
            // Six earlier games plus the round played here reach seven.
            for (int i = 0; i < 6; i++) SaveHelper.AddGame();
            object endGame = null;
            // Games without video are reset each try. Up to 40 rounds of 1300 points run until
            // EndGame shows 2, the rating request, which is not chosen every time.
            for (int i = 0; i < 40 && !Equals(endGame, 2); i++)
            {
                SaveHelper.ReinitGamesWithoutAd();
                StartRound();
                GameController.instance.AddPoints(1300);
                EndRound();
                endGame = Canvas().parameters["EndGame"];
            }
            Assert.Equal(2, endGame);
            // Clearing the last URL shows that RateClicked itself opened the game link.
            Application.lastOpenedURL = null;
            Run("click GameController RateClicked");
            Assert.Equal(Constants.GAME_URL, Application.lastOpenedURL);
            Assert.Equal("triggered", Canvas().parameters["PassRatingPopup"]);
        }

        [Fact]
        public void CreditPacksAddCreditsOnlyWhenPaid()
        {
            Load();
            // Starting a purchase of each pack pays nothing by itself.
            foreach (string pack in new[] { "100", "523", "1200" }) Run("click Purchaser Buy" + pack + "Credits");
            Assert.Equal(0, SaveHelper.Credits());
            Assert.Null(Obj("Message"));
            int total = 0;
            foreach (int pack in new[] { 523, 100, 1200 })
            {
                // Completing purchases in another order still adds each pack once, giving totals
                // of 523, 623 and 1823.
                StoreController.Last.CompletePaidPurchaseForTest(pack + "credits_sb");
                Assert.Equal(total += pack, SaveHelper.Credits());
            }
            // An unknown product adds nothing and shows the failure message.
            StoreController.Last.CompletePaidPurchaseForTest("5credits_sb");
            Assert.Equal(total, SaveHelper.Credits());
            Assert.Equal("ProcessPurchase: FAIL. Unrecognized product.", Text("Message"));
        }

        [Fact]
        public void PlayGamesSignsInAtStartAndForTheAchievements()
        {
            // With auto-connect on, the menu starts signed in.
            GameData.GPGSAutoConnect = true;
            Load();
            Assert.Null(Obj("SignInButton"));
            Assert.NotNull(Obj("SignOutButton"));
            Run("click PlayGames LogOut");
            Assert.NotNull(Obj("SignInButton"));
            Assert.Null(Obj("SignOutButton"));
            Social.Reports.Clear();
            // Opening achievements while signed out signs in again, and only the UI call is
            // reported.
            Run("click PlayGames ShowAchievementsUI");
            Assert.Equal(new[] { "ShowAchievementsUI" }, Social.Reports);
            Assert.Null(Obj("SignInButton"));
        }

        [Fact]
        public void TheRoundReportsItsScoreAndAchievementsButNotInTheTutorial()
        {
            GameData.GPGSAutoConnect = true;
            StartRound();
            GameController.instance.AddPoints(1100);
            Social.Reports.Clear();
            EndRound();
            Assert.Contains("ReportScore YOUR_LEADERBOARD_ID 1100", Social.Reports);
            Assert.Contains("ReportProgress ACHIEVEMENT_ID_SCORE_1000 100", Social.Reports);
            // Round end increments four different block-destroy achievements.
            Assert.Equal(4, Social.Reports.FindAll(r => r.StartsWith("IncrementAchievement ACHIEVEMENT_ID_DESTROY_")).Count);

            Social.Reports.Clear();
            // In tutorial mode, score and block reports are dropped even for values high enough to
            // count.
            GameData.isTutorial = true;
            AchievementsHelper.SubmitScore(3000);
            AchievementsHelper.DestroyBlocks(600);
            GameData.isTutorial = false;
            Assert.Empty(Social.Reports);
        }

        static Dictionary<string, object> Share()
        {
            // Clearing the last intent keeps a share that fails from passing on an old one.
            AndroidJavaObject.LastStartedIntent = null;
            Run("click Share takeScreenShotAndShare");
            return AndroidJavaObject.LastStartedIntent.Values;
        }

        [Fact]
        public void ShareSendsAScreenshotWithTheScoreOrTheNewBest()
        {
            Load();
            Dictionary<string, object> intent = Share();
            string file = Path.Combine(Application.persistentDataPath, "ScreenShot", "screenShot.png");
            byte[] png = File.ReadAllBytes(file);
            // The file must start with the expected eight-byte header. The big-endian integers at
            // offsets 16 and 20, where PNG stores width and height, must match the screen size.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
            Assert.Equal(Screen.width, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
            Assert.Equal(Screen.height, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
            Assert.Equal("image/png", intent["setType"]);
            Assert.Equal("file://" + file, intent["android.content.Intent.EXTRA_STREAM"].ToString());
            // With no best saved, the text is share_score filled with two zeros, then a newline
            // and the game URL.
            Assert.Equal(Lang.Str("share_score", new List<string> { "0", "0" }) + "\n" + Constants.GAME_URL, intent["android.content.Intent.EXTRA_TEXT"]);

            // Once a best is saved, the text switches to share_new_top with that score.
            SaveHelper.SaveBestScore(450);
            intent = Share();
            Assert.Equal(Lang.Str("share_new_top", new List<string> { "450" }) + "\n" + Constants.GAME_URL, intent["android.content.Intent.EXTRA_TEXT"]);
        }
    }
}
