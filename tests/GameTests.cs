// Plays the game through the example's scene and taps, and reads what it prints.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for every Fact, so the constructor below resets the game before each
/// test. Parallel runs are turned off for the assembly because Console output and the singletons
/// are shared by the whole process.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything the game writes through Console. Play clears it before each batch of
    /// taps, so each result holds only that batch's output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Output is redirected before Scene.Start so the start-up log, such as the menu analytics
        // and music lines, ends up in the writer. The first test reads that log without calling
        // Play.
        Console.SetOut(output);
        // Clearing saved prefs keeps items unlocked by an earlier test from carrying over. A
        // second Scene.Start inside a test does not clear them, which is how a restart is
        // simulated.
        PlayerPrefs.DeleteAll();
        // Tests of the path where no video is available set this to false before they reach the
        // makeover.
        AdNetwork.rewardedVideoReady = true;
        Scene.Start();
    }

    /// <summary>What the taps printed, then the screen after them.</summary>
    string Play(params string[] taps)
    {
        // Clearing the builder, rather than swapping the writer, keeps Console pointed at the same
        // object.
        output.GetStringBuilder().Clear();
        foreach (string tap in taps)
            Scene.Tap(tap);
        // Concatenation calls ToString on the writer, so the result is the taps' log followed by
        // the screen dump. Assertions can match text from either part.
        return output + Scene.Screen();
    }

    string ToMakeOver(int character)
    {
        // Goes from the menu to the selection screen and picks the character index given, 0 to 2
        // in these tests. It then waits 1.5 s for the spa to open and presses Next.
        return Play("OnClickPlay", "OnCharacterSelection " + character, "wait 1.5", "NextButtonClicked");
    }

    static GameManager Game { get { return Singleton<GameManager>.Instance; } }

    /// <summary>
    /// Casts the navigation controller's current panel to T. The cast throws if a different panel
    /// is on top.
    /// </summary>
    static T Top<T>() where T : BasePanel { return (T)GameNavigationController.Instance.CurrentPanel; }

    /// <summary>
    /// Blink timing, traced as running totals of the waits. The blink shows at 1 s, is hidden at
    /// 1.2 s and at 4.1 s, and shows again at 4.2 s.
    /// </summary>
    [Fact]
    public void StartShowsTheMenuWithMusicAndBlinkingEyes()
    {
        string start = output + Scene.Screen();
        Assert.Contains("[analytics] screen MainMenu Screen", start);
        Assert.Contains("[sound] SoundManager#0 plays menuBGSound", start);
        Assert.StartsWith("screen: MainMenu ", Scene.Screen());
        Assert.Contains("MainMenu/Blink:", Play("wait 1"));
        Assert.DoesNotContain("MainMenu/Blink:", Play("wait 0.2"));
        Assert.DoesNotContain("MainMenu/Blink:", Play("wait 2.9"));
        Assert.Contains("MainMenu/Blink:", Play("wait 0.1"));
    }

    /// <summary>
    /// Two presses check both directions. Each press must show only its own icon, with volume 0 for
    /// off and 1 for on.
    /// </summary>
    [Fact]
    public void SoundButtonTogglesTheVolumeAndItsIcon()
    {
        string off = Play("SoundOnBtnCallBack");
        Assert.Contains("(volume 0)", off);
        Assert.Contains("MainMenu/MusicOff", off);
        Assert.DoesNotContain("MainMenu/MusicOn", off);
        string on = Play("SoundOnBtnCallBack");
        Assert.Contains("(volume 1)", on);
        Assert.Contains("MainMenu/MusicOn", on);
        Assert.DoesNotContain("MainMenu/MusicOff", on);
    }

    [Fact]
    public void PrivacyPolicyOpensAndGoesBackToTheMenu()
    {
        // The PopMenu tap on the navigation controller takes the policy screen off and leaves the
        // menu on top.
        Assert.Contains("screen: PrivacyPolicy ", Play("OnClickPrivacyPolicy"));
        Assert.Contains("screen: MainMenu ", Play("GameNavigationController PopMenu"));
    }

    [Fact]
    public void MoreGamesOpensTheStorePageFromMenuAndFinalScreen()
    {
        Assert.Contains("[url] market://", Play("OnClickMoreGames"));
        // The second check runs on the final screen, reached through ToMakeOver followed by
        // NextButtonClick.
        ToMakeOver(0);
        Play("NextButtonClick");
        Assert.Contains("[url] market://", Play("MoreGamesButton"));
    }

    [Fact]
    public void RateUsFillsStarsAndOpensTheStoreForThreeOrMore()
    {
        Assert.Contains("screen: RateUsPopUp over MainMenu", Play("OnClickFeedBack"));
        // Three stars fill stars 1 to 3 and leave star 4 empty. A rating of three sends the player
        // to the store and closes the popup back to the menu.
        string stars = Play("btnStarClicked 3");
        Assert.Contains("Stars/3: fullStar", stars);
        Assert.Contains("Stars/4: emptyStar", stars);
        string rated = Play("btnRate");
        Assert.Contains("[analytics] event Feedback / Rate / Store / 0", rated);
        Assert.Contains("[url] market://details?id=", rated);
        Assert.Contains("screen: MainMenu ", rated);
    }

    [Fact]
    public void ChoosingACharacterOpensTheSpa()
    {
        // Setting the index to 2 beforehand proves that OnClickPlay resets it to 0.
        Game.selectedCharacterIndex = 2;
        string selection = Play("OnClickPlay");
        Assert.Contains("screen: SelectionScene ", selection);
        Assert.Contains("[sound] SoundManager#0 plays menuBGSound", selection);
        Assert.Equal(0, Game.selectedCharacterIndex);
        // An interstitial is requested after 1 s on the selection screen. The spa opens 1.5 s
        // after a character is picked.
        Assert.Contains("[ad] interstitial", Play("wait 1"));
        Assert.Contains("[particles] SelectionParticles", Play("OnCharacterSelection 1"));
        Assert.Equal(1, Game.selectedCharacterIndex);
        Assert.Contains("screen: SpaScene ", Play("wait 1.5"));
    }

    [Fact]
    public void SpaRoutineGoesThroughEveryToolToTheMakeover()
    {
        string spa = Play("OnClickPlay", "OnCharacterSelection 2", "wait 1.5");
        Assert.Contains("Character/Body: Characters/2/body", spa);
        Assert.Contains("OpenEyes/LeftEye: Characters/2/eyes", spa);
        Assert.Contains("Shelf/Shower: Shower (touchable)", spa);
        Assert.Contains("Shelf/EyeRoller: EyeRoller\n", spa);
        // Each tool is paired with its sound. Plucker and PimplePopper play theirs as one-shots,
        // and the rest as looping clips.
        var steps = new[] { ("Shower", "showerSound"), ("EyeRoller", "creamApplySound"), ("Plucker", "tweezerApplySound"),
            ("PimplePopper", "popperSound"), ("Mask", "maskSound"), ("Shower1", "showerSound") };
        foreach (var (tool, sound) in steps)
        {
            Assert.DoesNotContain("SpaScene/NextButton", Scene.Screen());
            Assert.Contains("/" + tool + ": " + tool + " (touchable)", Scene.Screen());
            // A step activates the tool's controller and then starts a drag. The Mask tool is
            // activated through the MaskBottle controller, which is why the name is swapped.
            Assert.Contains("[sound] InGameLoop#0 " + (tool == "Plucker" || tool == "PimplePopper" ? "one shot " : "plays ") + sound,
                Play("ActiveToolController " + (tool == "Mask" ? "MaskBottle" : tool), tool + " OnDragStart"));
            // Ending the drag finishes the step and makes the next tool touchable. The Next button
            // appears only after the sixth tool.
            Play(tool + " OnDragEnd");
        }
        Assert.Contains("SpaScene/NextButton", Scene.Screen());
        Assert.Contains("screen: MakeOver ", Play("NextButtonClicked"));
    }

    [Fact]
    public void TableItemOpensOnlyItsCategoryAndSlidesItIn()
    {
        ToMakeOver(0);
        // Table item 0 opens the lips category and item 4 opens hairs, each sliding its panel to
        // x=-373. Opening hairs hides the lips grid, and no further slide happens 0.3 s later.
        string lips = Play("OnClickTableItem 0");
        Assert.Contains("LipsView/LipsPanel moved to x=-373", lips);
        string hairs = Play("OnClickTableItem 4");
        Assert.Contains("HairsView/HairsPanel moved to x=-373", hairs);
        Assert.DoesNotContain("LipsGrid/1", hairs);
        Assert.DoesNotContain("HairsPanel moved", Play("wait 0.3"));
    }

    [Fact]
    public void FreeItemsApplyToTheirSlots()
    {
        ToMakeOver(1);
        // Six item taps, including the repeated lipstick 3, give six shine particle bursts. A lens
        // is applied to both eyes.
        string made = Play("OnClickTableItem 0", "LipStickItemClicked 3", "LipStickItemClicked 3", "EyeShadesItemClicked 2",
            "BlushOnItemClicked 4", "LensesItemClicked 1", "hairsItemClicked 3");
        Assert.Contains("Character/Lips: MakeUpItems/Lips/3", made);
        Assert.Contains("Character/EyeShadow: MakeUpItems/EyeShadows/2", made);
        Assert.Contains("Character/BlushOn: MakeUpItems/BlushOns/4", made);
        Assert.Contains("OpenEyes/LeftLens: MakeUpItems/Lens/1", made);
        Assert.Contains("OpenEyes/RightLens: MakeUpItems/Lens/1", made);
        Assert.Contains("Character/Hair: MakeUpItems/Hairs/3", made);
        Assert.Contains("LipsPanel/LipsGrid moved to x=-400", made);
        Assert.Equal(6, made.Split("[particles] ShineParticles").Length - 1);
        // Choosing eye shadow 2 also swaps the blink texture for the matching Blinks/2 image.
        Assert.Equal("MakeUpItems/EyeShadows/Blinks/2", Top<MakeOverScript>().Blink1.GetComponent<UITexture>().mainTexture.name);
        Assert.Equal(("3", "2", "4", "1", "3"), (Game.lipstickName, Game.EyeShadeName, Game.blushOnName, Game.lensesName, Game.hairName));
    }

    [Fact]
    public void LockedItemUnlocksItsCategoryByVideo()
    {
        ToMakeOver(0);
        // Lipstick 7 shows a lock. Tapping it opens the video popup, and cancelling returns to the
        // makeover without unlocking anything.
        Assert.Contains("7/Lock: lock", Play("OnClickTableItem 0"));
        Assert.Contains("screen: WatchVideoPopUp over MakeOver", Play("LipStickItemClicked 7"));
        Assert.Contains("screen: MakeOver ", Play("OnCancelButtonClicked"));
        Play("LipStickItemClicked 7");
        string watched = Play("OnWatchVideoButtonClicked");
        Assert.Contains("[ad] rewarded video watched", watched);
        // After the video no lock markers remain, so item 7 applies directly on the next tap.
        Assert.DoesNotContain("/Lock", watched);
        Assert.Contains("Character/Lips: MakeUpItems/Lips/7", Play("LipStickItemClicked 7"));
    }

    [Fact]
    public void FinalScreenShowsTheMakeoverWithLightsAndColours()
    {
        ToMakeOver(0);
        string final = Play("LipStickItemClicked 2", "NextButtonClick");
        Assert.Contains("[analytics] screen Final Screen", final);
        Assert.Contains("[particles] CelebrationParticles", final);
        Assert.Contains("[sound] SoundManager#1 plays gameBGSound", final);
        Assert.Contains("Character/Lips: MakeUpItems/Lips/2", final);
        // Hair 1 is character 0's default, shown even though no hair was chosen.
        Assert.Contains("Character/Hair: MakeUpItems/Hairs/1", final);
        string first = Play("wait 0.1");
        Assert.Contains("FinalScene/Light1:", first);
        string second = Play("wait 1");
        Assert.Contains("[ad] interstitial", second);
        Assert.Contains("FinalScene/Light2:", second);
        Assert.DoesNotContain("FinalScene/Light1:", second);
        // Takes the text after the first frame label up to the end of that line in each read. The
        // frame must differ between 0.1 s and 1.1 s, just as Light1 gives way to Light2.
        Assert.NotEqual(first.Split("Frame: frame")[1].Split('\n')[0], second.Split("Frame: frame")[1].Split('\n')[0]);
    }

    [Fact]
    public void AfterTheFinalScreenHomeNextCharacterAndShare()
    {
        ToMakeOver(0);
        Play("NextButtonClick");
        Assert.Contains("[share] Hey, Checkout this awesome game", Play("ShareButton"));
        Assert.Contains("screen: SelectionScene ", Play("NextCharacterButton"));
        // A second round runs from the selection screen back to the final screen, so Home is
        // tested after a repeat visit.
        Play("OnCharacterSelection 0", "wait 1.5", "NextButtonClicked");
        Play("NextButtonClick");
        string home = Play("HomeButton");
        Assert.Contains("screen: MainMenu ", home);
        Assert.Contains("[sound] SoundManager#0 plays menuBGSound", home);
    }

    [Fact]
    public void PopupKeepsTheScreenUnderItAndANewVisitStartsAfresh()
    {
        ToMakeOver(0);
        // Lipstick 9 is locked and opens the video popup. Cancelling it leaves lipstick 2 on the
        // face and in the game state.
        Play("LipStickItemClicked 2", "LipStickItemClicked 9", "OnCancelButtonClicked");
        Assert.Contains("Character/Lips: MakeUpItems/Lips/2", Scene.Screen());
        Assert.Equal("2", Game.lipstickName);
        Play("NextButtonClick", "NextCharacterButton", "OnCharacterSelection 0", "wait 1.5", "NextButtonClicked");
        // Choosing a character again clears the chosen lipstick, both in the state and on the
        // screen.
        Assert.Null(Game.lipstickName);
        Assert.DoesNotContain("Character/Lips", Scene.Screen());
    }

    [Fact]
    public void RateWithNoStarOrTwoStarsSendsEmail()
    {
        // Runs both low-rating cases, no stars and two stars. Each sends an email event and opens
        // a mail link.
        foreach (string[] taps in new[] { new[] { "btnRate" }, new[] { "btnStarClicked 2", "btnRate" } })
        {
            Play("OnClickFeedBack");
            string rated = Play(taps);
            Assert.Contains("[analytics] event Feedback / Rate / Email / 0", rated);
            Assert.Contains("[url] mailto:feedback@studio.example?subject=Deficiencies%20in%20Fashion%20Doll&body=Hello!%20Following", rated);
            // No plus sign may appear, so spaces in the subject and body are sent as %20.
            Assert.DoesNotContain("+", rated);
        }
        Play("OnClickFeedBack");
        Assert.Contains("[analytics] event Feedback / Not Now / No Feedback / 0", Play("btnNotNow"));
    }

    [Fact]
    public void VideoUnlocksOnlyTheLastClickedCategoryForGood()
    {
        ToMakeOver(0);
        // Eye shadow 5 is cancelled and hair 12 is unlocked by video. Only the last category
        // clicked before watching is unlocked.
        Play("EyeShadesItemClicked 5", "OnCancelButtonClicked", "hairsItemClicked 12", "OnWatchVideoButtonClicked");
        Scene.Start();
        // ValidateItem returns true for an item that is still locked. After the restart, hair 5 is
        // open because its category was unlocked, while eye shadow 5 stays locked.
        Assert.False(Game.hairsDictionary["5"].ValidateItem());
        Assert.True(Game.eyeShadesDictionary["5"].ValidateItem());
        ToMakeOver(0);
        Assert.Contains("Character/Hair: MakeUpItems/Hairs/12", Play("hairsItemClicked 12"));
        Assert.Contains("screen: WatchVideoPopUp", Play("EyeShadesItemClicked 5"));
    }

    [Fact]
    public void NoVideoReadyShowsTryLaterAndUnlocksNothing()
    {
        AdNetwork.rewardedVideoReady = false;
        ToMakeOver(0);
        string tried = Play("LipStickItemClicked 8", "OnWatchVideoButtonClicked");
        Assert.Contains("screen: TryLaterVideoPopUp over MakeOver", tried);
        // The try-later popup appears and no ad line is printed. Lipstick 8 then stays locked.
        Assert.DoesNotContain("[ad]", tried);
        Assert.Contains("screen: MakeOver ", Play("OnOKButtonClicked"));
        Assert.True(Game.lipStickDictionary["8"].ValidateItem());
    }

    [Fact]
    public void SpaToolsWorkOnlyInTurnAndOnce()
    {
        Play("OnClickPlay", "OnCharacterSelection 0", "wait 1.5");
        // The EyeRoller is refused before the Shower is done. Dragging the Shower without
        // activating its controller does not advance the routine.
        Assert.Contains("EyeRoller can't be touched now", Play("ActiveToolController EyeRoller", "EyeRoller OnDragEnd"));
        Assert.DoesNotContain("Shelf/Plucker", Play("Shower OnDragStart", "Shower OnDragEnd"));
        Play("ActiveToolController Shower", "Shower OnDragEnd", "ActiveToolController EyeRoller", "EyeRoller OnDragEnd");
        // Once a tool is done, dragging it again plays no sound. Only the next tool, the Plucker,
        // becomes touchable, and the popper and mask bottle stay unavailable.
        string again = Play("Shower OnDragStart", "Shower OnDragEnd");
        Assert.DoesNotContain("[sound]", again);
        Assert.Contains("Shelf/Plucker: Plucker (touchable)", again);
        Assert.Contains("Shelf/PimplePopper: PimplePopper\n", again);
        Assert.DoesNotContain("MaskBottle", again);
    }

    [Fact]
    public void BinPutsBackTheCharactersOwnLooks()
    {
        ToMakeOver(1);
        // The bin tap in each category undoes that category's choice.
        string cleared = Play("LipStickItemClicked 1", "EyeShadesItemClicked 1", "LensesItemClicked 2", "hairsItemClicked 4",
            "LipStickItemClicked bin", "EyeShadesItemClicked bin", "LensesItemClicked bin", "hairsItemClicked bin");
        Assert.DoesNotContain("Character/Lips", cleared);
        Assert.DoesNotContain("Character/EyeShadow", cleared);
        Assert.Contains("OpenEyes/LeftLens: Characters/1/eyes", cleared);
        Assert.Contains("OpenEyes/RightLens: Characters/1/eyes", cleared);
        // The lenses go back to the character's own eyes, hair to character 1's default 2, and the
        // blink to the character's own blink2 texture.
        Assert.Contains("Character/Hair: MakeUpItems/Hairs/2", cleared);
        Assert.Equal("Characters/1/blink2", Top<MakeOverScript>().Blink1.GetComponent<UITexture>().mainTexture.name);
        // The chain of ?? yields null only if all four names are null.
        Assert.Null(Game.lensesName ?? Game.hairName ?? Game.EyeShadeName ?? Game.lipstickName);
    }

    [Fact]
    public void FinalScreenWithNothingChosenShowsEachCharactersDefaults()
    {
        // Default hair per character index: 0 has 1, 1 has 2, and 2 has 11. The newline after the
        // number keeps Hairs/1 from matching Hairs/11.
        string[] hairs = { "1", "2", "11" };
        for (int character = 0; character < 3; character++)
        {
            ToMakeOver(character);
            string final = Play("NextButtonClick");
            Assert.Contains("Character/Hair: MakeUpItems/Hairs/" + hairs[character] + "\n", final);
            Assert.Contains("OpenEyes/LeftLens: Characters/" + character + "/eyes", final);
            Assert.Contains("OpenEyes/RightLens: Characters/" + character + "/eyes", final);
            Assert.DoesNotContain("Character/Lips", final);
            Assert.Equal("Characters/" + character + "/blink2", Top<FinalScene>().Blink1.GetComponent<UITexture>().mainTexture.name);
            // Home returns to the menu, so the next pass of the loop starts from the same place.
            Play("HomeButton");
        }
    }
}
