/*
 * Drives the shop, tutorial, pause and exit screens through GameTest's helpers. Host.Start takes a
 * flag and a mode name, Run sends text commands such as "press X", "show" or "back" and returns
 * their output, and Text and Screen read a label or find an open canvas. A store purchase is
 * played by raising StoreEvents.OnItemPurchased directly, and the results are checked on the
 * screen, in Data and in the save.
 */
using System.IO;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The shop, its ads-removed and tutorial screens, the store's answer and the exit dialog.</summary>
public class ScreenTests : GameTest
{
    [Fact]
    public void BuyingHatsIsAnsweredUnpaidAndGivesNothing()
    {
        Host.Start(false, "classic");
        Run("press MagicHat");
        Run("press Buy");
        // Three is the hat count a new game starts with, so the count is unchanged.
        Assert.Equal("3", Text("textNumMagicHat"));
        // The buy screen is still open after Buy.
        Assert.NotNull(Screen<CanvasBuyMagicHat>());
    }

    [Fact]
    public void PaidHatsAreAddedToTheGameInPlayAndSaved()
    {
        Host.Start(true, "classic");
        // The count goes from 3 to 6, and the same 6 is read back from the save.
        StoreEvents.OnItemPurchased(InAppAssets.THREE_MAGIC_HATS);
        Assert.Equal("6", Text("textNumMagicHat"));
        Assert.Equal(6, SaveLoad.LoadGame().numMagicHat);
    }

    [Fact]
    public void RemoveAdsAsksTheStoreWhileAdsAreOnAndSaysTheyAreGoneOnceOff()
    {
        Host.Start(false, "classic");
        Run("press MagicHat");
        Run("press RemoveAds");
        // Pressing RemoveAds while ads are on leaves the flag on and opens no done screen.
        Assert.True(Data.isAdmobEnable);
        Assert.DoesNotContain("[CanvasDidRemoveAds]", Run("show"));
        StoreEvents.OnItemPurchased(InAppAssets.REMOVE_ADS_PRODUCT_ID);
        // After the purchase the saved game has ads off, and pressing RemoveAds again only shows
        // the done screen, which OK closes.
        Assert.False(SaveLoad.LoadGame().isAdmobEnable);
        Run("press RemoveAds");
        Assert.Contains("[CanvasDidRemoveAds]", Run("show"));
        Run("press OK");
        Assert.DoesNotContain("[CanvasDidRemoveAds]", Run("show"));
    }

    [Fact]
    public void QuestionOpensTheTutorialAndEachScreenCloses()
    {
        Host.Start(false, "classic");
        Run("press MagicHat");
        Run("press Question");
        Assert.Contains("[CanvasMagicHatTutorial]", Run("show"));
        Run("press OK");
        Run("press Back");
        // After OK closes the tutorial, Back works again on the shop.
        Assert.Null(Screen<CanvasGame>());
    }

    [Fact]
    public void AClosedScreensButtonIsOutOfReachAndTheScreenThenOpensAndClosesOnce()
    {
        Host.Start(false, "classic");
        // Run answers "no button X" for a button it cannot reach; Resume is on the pause screen,
        // which is not open yet.
        Assert.Equal("no button Resume\n", Run("press Resume"));
        Run("press Pause");
        // A single pause canvas shows that one press builds one screen.
        Assert.Single(Object.FindObjectsOfType<CanvasPause>());
        Run("press Resume");
        Assert.Null(Screen<CanvasPause>());
        Assert.Equal(GameController.GameState.Playing, State);
    }

    [Fact]
    public void OnlyTheScreenOnTopCanBeTouched()
    {
        Host.Start(false, "classic");
        Run("press MagicHat");
        Run("press Question");
        // With the tutorial on top, the shop's Back and the game's Pause can't be reached, and no
        // pause screen opens.
        Assert.Equal("no button Back\n", Run("press Back"));
        Assert.Equal("no button Pause\n", Run("press Pause"));
        Assert.Null(Screen<CanvasPause>());
    }

    [Fact]
    public void ExitDialogNoClosesIt()
    {
        Host.Start(false, "classic");
        // "back" stands for the device back key; it opens the exit dialog, found through its
        // static shareInstance.
        Run("back");
        Assert.NotNull(CanvasExitGame.shareInstance);
        Run("press No");
        Assert.Null(Screen<CanvasExitGame>());
        Assert.False(Application.isQuitRequested);
    }

    [Fact]
    public void ExitDialogYesQuitsAndAHexGameWithAdsShowsAnInterstitial()
    {
        Host.Start(true, "classic");
        Run("back");
        Run("press Yes");
        Assert.True(Application.isQuitRequested);
        // OnApplicationQuit writes to standard error, so the error stream is caught in a writer
        // for the length of the broadcast.
        var log = new StringWriter();
        TextWriter stderr = System.Console.Error;
        System.Console.SetError(log);
        Engine.SendToAll("OnApplicationQuit");
        // The stream is put back before the assert, so a failing assert does not leave it pointing
        // at the writer.
        System.Console.SetError(stderr);
        Assert.Contains("interstitial", log.ToString());
    }
}
