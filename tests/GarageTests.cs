/*
 * Drives the garage through the host's commands on a GameRun. Each test builds a run with InGarage
 * or Customizing, then sends clicks, waits, colour picks and typing through Run. It then checks
 * the screen dump that Run returns, or the GameStatusTracker in run.Status. Tests call Start
 * before assertions that must hold after a restart, so those assertions read what was saved rather
 * than what is held in memory. SavedVisual reads the stored visual upgrade of the selected plane,
 * and GaragePlanePart reads the live plane model, so paint and text tests can compare saved state
 * with displayed state.
 */
using UnityEngine;
using Xunit;

/// <summary>The plane catalogue, paint and plane texts, each driven with the host's commands from the garage.</summary>
public class GarageTests
{
    /// <summary>A new game from London with the garage in front.</summary>
    static GameRun InGarage()
    {
        GameRun run = new GameRun().Fly();
        // Every caller clicks inside the garage next, so the wait after GarageButton comes before
        // the run is handed back.
        run.Run("click GarageButton", "wait 5");
        return run;
    }

    /// <summary>The garage's customize screen NAME opened with that many coins.</summary>
    static GameRun Customizing(string name, int dollars)
    {
        GameRun run = InGarage();
        // The balance is set before the customize screen opens, so each test knows what a paid
        // apply leaves: 1,500 minus one 1,000 apply is 500.
        run.Status.TotalDollars = dollars;
        run.Run("click CustomizeButton", "wait 1", "click " + name, "wait 1");
        return run;
    }

    static UpgradeVisual SavedVisual(GameRun run)
    {
        // Reads the stored UpgradeVisual of whichever plane is selected, not the model the garage
        // is showing.
        return run.Status.GetMyPlaneVisualUpgrade(run.Status.SelectedPlane);
    }

    /// <summary>The part of the garage plane named after its PlaneVisuals field.</summary>
    static T GaragePlanePart<T>(string name) where T : Component
    {
        // Looks up the child by transform name under the plane model that GarageProperties
        // currently shows; Find returns null for an unknown name, so GetComponent then throws.
        return Singleton<GarageProperties>.Instance.GetPlaneVisual().transform.Find(name).GetComponent<T>();
    }

    [Fact]
    public void CatalogueBrowsesPlanesByPriceWithTheirFigures()
    {
        using (GameRun run = InGarage())
        {
            // The catalogue opens on a 12-seat plane. Two right arrows reach the plane priced
            // 900,000 coins and 9,000 credits, with 10 seats.
            Assert.Contains("seatsChar/valueText: 12", run.Run("click ChangePlaneButton", "wait 1", "screen"));
            string screen = run.Run("click RightArrowButton", "wait 1", "click RightArrowButton", "wait 1", "screen");
            Assert.Contains("priceCoinsText: 900,000", screen);
            Assert.Contains("priceCreditsText: 9,000", screen);
            Assert.Contains("seatsChar/valueText: 10", screen);
            // Three left arrows from two steps right end one step left of where the catalogue
            // opened, on the plane priced 12,000,002.
            Assert.Contains("priceCoinsText: 12,000,002", run.Run("click LeftArrowButton", "wait 1", "click LeftArrowButton", "wait 1", "click LeftArrowButton", "wait 1", "screen"));
        }
    }

    [Fact]
    public void BuyingWithCoinsOrCreditsTakesMoneyOwnsSelectsAndSaves()
    {
        using (GameRun run = InGarage())
        {
            // 900,005 against the 900,000 price should leave exactly 5, which shows the full price
            // and nothing more was taken.
            run.Status.TotalDollars = 900005;
            run.Run("click ChangePlaneButton", "wait 1", "click RightArrowButton", "wait 1", "click RightArrowButton", "wait 1", "click BuyCoinsPlaneButton", "wait 2");
            Assert.Equal(5, run.Status.TotalDollars);
            // After a buy the garage is on screen again, not the catalogue.
            Assert.Contains("interface: GarageInterface", run.Run("screen"));
            // 9,502 credits with 2 expected afterwards means the plane one step right costs 9,500
            // credits.
            run.Status.TotalCoins = 9502;
            run.Run("click ChangePlaneButton", "wait 1", "click RightArrowButton", "wait 1", "click BuyCreditsPlaneButton", "wait 2");
            Assert.Equal(2, run.Status.TotalCoins);
            // The restart shows that both purchases and the last selection were saved.
            run.Start();
            Assert.True(run.Status.OwnedPlane(PlaneName.GulfstreamG150));
            Assert.True(run.Status.OwnedPlane(PlaneName.CessnaCitationX));
            Assert.Equal(PlaneName.CessnaCitationX, run.Status.SelectedPlane);
        }
    }

    [Fact]
    public void BuyingWhenShortOpensTheShopAndBuysNothing()
    {
        using (GameRun run = InGarage())
        {
            // One below the 900,000 price, so both buy buttons must refuse.
            run.Status.TotalDollars = 899999;
            run.Run("click ChangePlaneButton", "wait 1", "click RightArrowButton", "wait 1", "click RightArrowButton", "wait 1");
            Assert.Contains("popup: DollarsShopPopup", run.Run("click BuyCoinsPlaneButton", "wait 1", "screen"));
            Assert.Contains("popup: DollarsShopPopup", run.Run("click CloseButton", "wait 1", "click BuyCreditsPlaneButton", "wait 1", "screen"));
            // The unchanged balance and missing ownership show a refused buy takes nothing.
            Assert.Equal(899999, run.Status.TotalDollars);
            Assert.False(run.Status.OwnedPlane(PlaneName.GulfstreamG150));
        }
    }

    [Fact]
    public void ShareUnlocksTheFokkerToSelect()
    {
        using (GameRun run = InGarage())
        {
            // SelectPlaneButton follows ShareButton with no wait, so the share must unlock the
            // plane at once for the selection to succeed.
            run.Run("click ChangePlaneButton", "wait 1", "click RightArrowButton", "wait 1", "click ShareButton", "click SelectPlaneButton", "wait 2");
            Assert.Equal(PlaneName.Fokker, run.Status.SelectedPlane);
            Assert.Contains("interface: GarageInterface", run.Run("screen"));
            // The garage rebuilds its displayed model for the new selection, and the model's
            // object name carries the plane prefix.
            Assert.StartsWith("Fokker-Graphics", Singleton<GarageProperties>.Instance.GetPlaneVisual().name);
        }
    }

    [Fact]
    public void EarlierShareUnlocksOnlyTheFokker()
    {
        using (GameRun run = InGarage())
        {
            // Sharing is marked before the catalogue opens, as the title screen's FacebookButton
            // does.
            run.Status.ShareOnFacebook = true;
            run.Run("click ChangePlaneButton", "wait 1", "click LeftArrowButton", "wait 1", "click LeftArrowButton", "wait 1");
            // Browsing only other entries leaves one plane owned, so the earlier share has not
            // unlocked anything yet.
            Assert.Equal(1, run.Status.GetMyOwnedPlaneNumber());
            // Three right arrows from two left land one step right of the opening entry, on the
            // Fokker as in ShareUnlocksTheFokkerToSelect. Reaching that entry unlocks it and
            // raises the owned count to 2.
            run.Run("click RightArrowButton", "wait 1", "click RightArrowButton", "wait 1", "click RightArrowButton", "wait 1");
            Assert.True(run.Status.OwnedPlane(PlaneName.Fokker));
            Assert.Equal(2, run.Status.GetMyOwnedPlaneNumber());
        }
    }

    [Fact]
    public void PaintAppliedForThousandIsSavedAndAnUnpaidChangeDropped()
    {
        using (GameRun run = Customizing("CustomizePaintButton", 1500))
        {
            // One right arrow moves to the second paint slot, saved as bodyColor[1].
            Assert.Contains("slotText: SLOT 2", run.Run("click RightArrow", "wait 1", "screen"));
            // Red is applied and paid for. Blue is only picked, and leaving with BackButton drops
            // it unpaid.
            run.Run("pick 1 0 0", "click ApplyTextColorButton", "pick 0 0 1", "click BackButton", "wait 1");
            Assert.Equal(500, run.Status.TotalDollars);
            // A blue component of 0 right after leaving shows the unpaid pick never reached the
            // save.
            Assert.Equal(0f, SavedVisual(run).bodyColor[1].b);
            run.Start();
            CustomColor saved = SavedVisual(run).bodyColor[1];
            Assert.Equal(new[] { 1f, 0f, 0f }, new[] { saved.r, saved.g, saved.b });
        }
    }

    [Fact]
    public void PaintWhenShortOpensTheShopAndLeavingDropsTheColour()
    {
        // 999 is one short of the 1,000 an apply costs.
        using (GameRun run = Customizing("CustomizePaintButton", 999))
        {
            run.Run("pick 1 0 0");
            Assert.Contains("popup: DollarsShopPopup", run.Run("click ApplyTextColorButton", "wait 1", "screen"));
            // The shop is closed and the paint screen reopened, so the checks below see the state
            // after the refused apply.
            run.Run("click CloseButton", "wait 1", "click BackButton", "wait 1", "click CustomizeButton", "wait 1", "click CustomizePaintButton", "wait 1");
            Assert.Equal(999, run.Status.TotalDollars);
            // A white body and a saved green of 1 in bodyColor[0] show that the picked red, whose
            // green is 0, was neither shown nor saved.
            Assert.Equal(Color.white, GaragePlanePart<Renderer>("Body").materials[0].color);
            Assert.Equal(1f, SavedVisual(run).bodyColor[0].g);
        }
    }

    [Fact]
    public void TextAndItsColourAppliedForThousandEachAreSaved()
    {
        // 2,500 covers one text and one text colour at 1,000 each, leaving 500.
        using (GameRun run = Customizing("CustomizeTextButton", 2500))
        {
            // The text screen opens on the right wing, so the typed text is read back from
            // textRightText.
            run.Run("click WriteButton", "type HELLO", "click ApplyTextButton");
            Assert.Contains("slotText: LEFT WING", run.Run("click RightArrow", "wait 1", "screen"));
            // The picked green is applied to the left wing slot.
            run.Run("pick 0 1 0", "click ApplyTextColorButton");
            Assert.Equal(500, run.Status.TotalDollars);
            run.Start();
            Assert.Equal("HELLO", SavedVisual(run).textRightText);
            Assert.Equal(1f, SavedVisual(run).textLeftColor.g);
            // Checking red as well as green tells the applied green apart from white, which also
            // has a green of 1.
            Assert.Equal(0f, SavedVisual(run).textLeftColor.r);
        }
    }

    [Fact]
    public void TextWhenShortOpensTheShopAndDiscardReverts()
    {
        using (GameRun run = Customizing("CustomizeTextButton", 999))
        {
            run.Run("click WriteButton", "type HELLO", "wait 1");
            // Applying text while short opens the shop instead of charging.
            Assert.Contains("popup: DollarsShopPopup", run.Run("click ApplyTextButton", "wait 1", "screen"));
            run.Run("click CloseButton", "wait 1", "click DiscardTextButton");
            Assert.Equal(999, run.Status.TotalDollars);
            Assert.NotEqual("HELLO", SavedVisual(run).textRightText);
            // The right wing label in the scene matches the saved text, so discarding also
            // reverted what is shown.
            Assert.Equal(SavedVisual(run).textRightText, GaragePlanePart<TMPro.TextMeshPro>("rightWingText").text);
            // A keyboard cancelled writes no more, on this slot or the next.
            run.Run("click WriteButton");
            // The text is set and then Canceled on TouchScreenKeyboard.current, as a player who
            // types and backs out of the keyboard that WriteButton opened.
            TouchScreenKeyboard.current.text = "BYE";
            TouchScreenKeyboard.current.status = TouchScreenKeyboard.Status.Canceled;
            run.Run("wait 1", "click RightArrow", "wait 1");
            Assert.NotEqual("BYE", GaragePlanePart<TMPro.TextMeshPro>("leftWingText").text);
        }
    }

    static void AtPose(Transform camera, Vector3 position, Vector3 rotation)
    {
        // Unity's Vector3 == allows a tiny tolerance. Rotation is compared by angle under 0.1
        // degrees, so different Euler forms of the same rotation still match.
        Assert.True(camera.localPosition == position, camera.localPosition + " is not " + position);
        Assert.True(Quaternion.Angle(camera.localRotation, Quaternion.Euler(rotation)) < 0.1f, camera.localEulerAngles + " is not " + rotation);
    }

    [Fact]
    public void TextCameraGoesToEachSlotPoseAndBackToStart()
    {
        // A balance of 0 is enough because the test only moves between slots and never applies.
        using (GameRun run = Customizing("CustomizeTextButton", 0))
        {
            // The poses are loaded from the Ev55GarageCamera asset, so the test expects the
            // selected plane to use that camera.
            CameraGarageProperties poses = Resources.Load<CameraGarageProperties>("GarageCameras/Ev55GarageCamera");
            Transform camera = Singleton<GarageProperties>.Instance.cameraHolder;
            // The camera starts at the right wing pose; each RightArrow then steps to the left
            // wing, body and tail in turn.
            AtPose(camera, poses.rightWingPosition, poses.rightWingRotation);
            run.Run("click RightArrow", "wait 1");
            AtPose(camera, poses.leftWingPosition, poses.leftWingRotation);
            run.Run("click RightArrow", "wait 1");
            AtPose(camera, poses.bodyPosition, poses.bodyRotation);
            run.Run("click RightArrow", "wait 1");
            AtPose(camera, poses.tailPosition, poses.tailRotation);
            run.Run("click BackButton", "wait 1");
            // BackButton returns the camera holder to the start pose.
            AtPose(camera, poses.startPosition, poses.startRotation);
        }
    }
}
