/*
 * Shows a paid rescue offer. Start fills in the labels. The rescue button charges the player and
 * repairs the plane, then either resumes at the current airport's start position in the scene
 * already loaded or reloads the game scene. If the player has too few dollars, the dollar shop
 * opens instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SOSPopup : GenericPopup
{

    [SerializeField]
    private Text rescueText;
    [SerializeField]
    private Text cancelText;
    [SerializeField]
    private Text rescueValueText;

    /// <summary>
    /// Shown with "N0" grouping, so 10000 reads as 10,000 in an English culture.
    /// </summary>
    private int rescueCost = 10000;
    
    public override void Start()
    {
        base.Start();
        rescueText.text = TextLoaderManager.GetText(TextIds.Rescue.ToString());
        cancelText.text = TextLoaderManager.GetText(TextIds.Cancel.ToString());
        rescueValueText.text = rescueCost.ToString("N0"); 
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "RescueButton")
        {
            Rescue();
        }

        if (button.name == "CancelButton")
        {
            ClosePopup();
        }
    }

    private void Rescue()
    {

        // This check runs before any state changes, so a short balance leaves the plane, the
        // dollars and the loading option untouched.
        if (GameStatus.TotalDollars < rescueCost)
        {
            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString());
            return;
        }
                      
        GameStatus.currentLoadingOption = LoadGameOptions.NewGame;
       
        LevelManager.Instance.RepairPlane();
        GameStatus.TotalDollars = GameStatus.TotalDollars - rescueCost;

        // First throws if no airport in the list matches the current airport name.
        AirportSettings settings = LevelManager.Instance.GetAirportsList().airportList.First(cond => cond.airportName == GameStatus.GetCurrentAirport());

        Debug.Log("CURRENT AIRPORT " + settings.airportName);

        // The start marker's name is built from the airport's prefab and name. Finding it means
        // the game scene is already loaded, so the popup only closes.
        if (GameObject.Find("StartPosition(Clone)_" + settings.airportPrefab + "_" + settings.airportName) != null)
        {        
            LevelManager.Instance.SOS = true;
            ClosePopup();
        }
        else
        {
            AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
        }
        Advertisements.Instance.ShowInterstitial();

    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
