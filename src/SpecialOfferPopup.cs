/*
 * Offers one fixed plane type at a percentage discount. Start computes and shows the old and new
 * prices. The buy button opens the dollar shop when the balance is short; otherwise it charges the
 * player, records the plane with its default look in the save and selects it. The plane's look is
 * read from a temporary copy of its graphics prefab, which is then destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpecialOfferPopup : GenericPopup
{
    [SerializeField]
    private Text saleText;
    [SerializeField]
    private Text planePriceBeforeText;
    [SerializeField]
    private Text planePriceAfterText;

    /// <summary>
    /// Discount in percent; 50 halves the listed price.
    /// </summary>
    private int percentSale = 50;
    private int pricePlane = 60;

    /// <summary>
    /// Member count of PlaneName, compared with the owned-plane count to detect a full collection.
    /// </summary>
    private int planeNumber = 0;

    private PlaneCharacteristic planeCharacteristic;

    public override void Start()
    {
        base.Start();
        saleText.text = "%" + this.percentSale + "\nOFF";
        // First throws if the characteristics list has no entry for this plane type.
        planeCharacteristic = PlanesCharacteristics.planesCharacteristics.First(cond => cond.planeName == PlaneName.Antonov);
        // Integer arithmetic truncates: a price of 99 at 50 percent gives 99 * 50 / 100 = 49.
        pricePlane = (planeCharacteristic.price * (100 - percentSale)) / 100;
        planeNumber = System.Enum.GetValues(typeof(PlaneName)).Length;
        planePriceBeforeText.text = planeCharacteristic.price.ToString("N0");
        planePriceAfterText.text = pricePlane.ToString("N0");
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
        if (button.name == "BuyPlaneButton")
        {
            BuyPlane();
        }
    }


    private void BuyPlane()
    {
        if (pricePlane > GameStatus.TotalDollars)
        {
            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString());
            return;
        }

        // Dollars are taken before the plane is added. SelectPlane runs last, so the owned count
        // already includes the new plane.
        GameStatus.TotalDollars -= pricePlane;
        SetupPlaneToAddInSave();
        SelectPlane();
    }

    private void SetupPlaneToAddInSave()
    {
        GameObject planeGraphics = Instantiate((GameObject)Resources.Load("Airplanes/Graphics/" + PlaneName.Antonov.ToString() + "-Graphics"));
        // Placed 1000 units up on y while its visuals are read.
        planeGraphics.transform.localPosition = new Vector3(0f, 1000, 0f);
        planeGraphics.transform.localScale = Vector3.one;
        PlaneVisuals pv = planeGraphics.GetComponent<PlaneVisuals>();
        System.Collections.Generic.List<CustomColor> bodyColor = new System.Collections.Generic.List<CustomColor>();
        for (int i = 0; i < pv.bodyColor.materials.Length; i++)
        {
            // Copies each body material's _Color into a serializable CustomColor list, one entry
            // per material, in material order.
            Color col = pv.bodyColor.materials[i].GetColor("_Color");
            bodyColor.Add(new CustomColor(col.r, col.g, col.b, col.a));
        }
        Color mainColor = new Color(0, 0, 0, 255);
        Color secondaryColor = new Color(0, 0, 0, 255); ;
        Color tailFinColor = new Color(0, 0, 0, 255); ;
        Color engineColor = new Color(0, 0, 0, 255); ;
        string leftWingText = pv.leftWingText.GetComponent<TextMeshPro>().text;
        string rightWingText = pv.rightWingText.GetComponent<TextMeshPro>().text;
        string bodyText = pv.bodyLeftText.GetComponent<TextMeshPro>().text;
        string tailFinText = pv.tailLeftText.GetComponent<TextMeshPro>().text;
        // Every value used below was copied out of the instance first, so it can be destroyed
        // here.
        Destroy(planeGraphics);

        UpgradeVisual upgradeVisual = new UpgradeVisual(bodyColor, new CustomColor(mainColor.r, mainColor.g, mainColor.b, mainColor.a),
            new CustomColor(secondaryColor.r, secondaryColor.g, secondaryColor.b, secondaryColor.a),
            new CustomColor(tailFinColor.r, tailFinColor.g, tailFinColor.b, tailFinColor.a),
            new CustomColor(engineColor.r, engineColor.g, engineColor.b, engineColor.a),
            leftWingText, rightWingText, bodyText, tailFinText);

        MyPlane newPlane = new MyPlane(PlaneName.Antonov, upgradeVisual);

        GameStatus.BuyPlane(newPlane);
    }

    private void SelectPlane()
    {
        // Equal counts mean the player now owns one plane of every PlaneName member.
        if (planeNumber == GameStatus.GetMyOwnedPlaneNumber())
        {
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_i_like_planes);
        }
        GameStatus.SelectedPlane = PlaneName.Antonov;
        // Pushes the next showing of this offer 10 game entries further out, before saving.
        GameStatus.NumberOfGameEntriesToShowSpecialOffer = GameStatus.NumberOfGameEntriesToShowSpecialOffer + 10;
        GameStatus.SaveGameStatus();
        ClosePopup();
    }
}
