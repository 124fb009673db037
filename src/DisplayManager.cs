/*
 * Builds and drives a flight display made of three scrolling tapes, for speed, altitude and pitch,
 * plus dials for roll and yaw. Initialize must run once first: it clones a mark prefab into each
 * tape's layout group, sizes the holder to fit and sets the labels according to the unit setting.
 * After that, UpdateDisplay moves each tape against its current value and rotates the dials.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayManager : MonoBehaviour
{
    [SerializeField]
    private Gradations gradationSpeed;

    /// <summary>
    /// Groups one tape's scrolling holder, the prefab used for its marks and the text that shows
    /// the current reading.
    /// </summary>
    [System.Serializable]
    public struct Gradations
    {
        public Transform holder;
        public GameObject prefab;
        public Text indicatorText;
    }

    [SerializeField]
    private Gradations gradationAltitude;

    [SerializeField]
    private Gradations gradationPitch;

    [SerializeField]
    private Transform rollHolder;

    [SerializeField]
    private Transform yawHolder;

    /// <summary>
    /// Factors that GetSpeedStep multiplies by for Imperial and for any other non-metric setting.
    /// </summary>
    private float mileConverter = 1.621371f;
    private float nauticalMileConverter = 1.539957f;

    //1 meter in feet
    private float footConverter = 3.28084f;

    public void Initialize()
    {
        SetSpeedGradations(gradationSpeed.holder, gradationSpeed.prefab, 50, 2500);
        SetAltitudeGradations(gradationAltitude.holder, gradationAltitude.prefab, 100, 25000);
        SetPitchGradations(gradationPitch.holder, gradationPitch.prefab, 50, 180);
    }

    /// <summary>
    /// With metric units, step 50 and limit 2500, this gives 50 marks at a size of 50 and a holder
    /// height of 50*50 + 51*7 = 2857. Imperial makes the size 81 and the height 4407. Because each
    /// new mark is moved to the top, the labels run from 2500 at the top down to 50.
    /// </summary>
    private void SetSpeedGradations(Transform holder, GameObject prefab, int step, int limit)
    {
        float size = GetSpeedStep(step);

        RectTransform rectTransform = holder.GetComponent<RectTransform>();
        VerticalLayoutGroup layoutGroup = holder.GetComponent<VerticalLayoutGroup>();
        // Spacing is lowered from its current value, so every call to Initialize reduces it by
        // another 2.
        layoutGroup.spacing = layoutGroup.spacing - 2;

        // The template's label is set to "0" before it is cloned, and each clone then overwrites
        // its own label.
        prefab.transform.GetChild(0).GetComponent<Text>().text = "0";

        int iterations = limit / step;
        float recalculatedSize = iterations * size + (iterations + 1) * 7;

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, recalculatedSize);

        for (int i = 0; i < iterations; i++)
        {
            GameObject gradation = Instantiate(prefab);
            gradation.transform.SetParent(holder, false);
            gradation.transform.GetChild(0).GetComponent<Text>().text = ((i + 1) * step).ToString();
            gradation.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// In metric this gives 250 marks at size 100, spacing 100/2 - 7 = 43 and height 25000 + 251*7
    /// = 26757. For other units the size is 91 and the spacing 38.5.
    /// </summary>
    private void SetAltitudeGradations(Transform holder, GameObject prefab, int step, int limit)
    {
        float size = GetAltitudeStep(step);

        RectTransform rectTransform = holder.GetComponent<RectTransform>();
        VerticalLayoutGroup layoutGroup = holder.GetComponent<VerticalLayoutGroup>();
        layoutGroup.spacing = size / 2 - 7;

        prefab.transform.GetChild(0).GetComponent<Text>().text = "0";

        int iterations = limit / step;
        float recalculatedSize = iterations * size + (iterations + 1) * 7;

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, recalculatedSize);

        for (int i = 0; i < iterations; i++)
        {
            GameObject gradation = Instantiate(prefab);
            gradation.transform.SetParent(holder, false);
            if (Singleton<GameManager>.Instance.SettingsManager.Metric == Metrics.Metric)
            {
                gradation.transform.GetChild(0).GetComponent<Text>().text = ((i + 1) * step).ToString();
            }
            else
            {
                // For non-metric units the labels count in 300s, from 300 up to 75000, whatever
                // step is.
                gradation.transform.GetChild(0).GetComponent<Text>().text = ((i + 1) * 300).ToString();
            }

            gradation.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// With limit 180 and refreshStep 5 there are 36 iterations, a spacing of 48 and a height of
    /// 36*50 + 37*2 = 1874. Clones 1 to 17 are labelled 10 to 90 and go to the front. Clones 18 to
    /// 35 start again at 5 and run up to 90, placed at the back, which gives a mirrored second
    /// half.
    /// </summary>
    private void SetPitchGradations(Transform holder, GameObject prefab, int step, int limit)
    {
        float size = step;
        int refreshStep = 5;

        RectTransform rectTransform = holder.GetComponent<RectTransform>();
        VerticalLayoutGroup layoutGroup = holder.GetComponent<VerticalLayoutGroup>();
        layoutGroup.spacing = size - 2;

        prefab.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "5";
        prefab.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "5";

        prefab.transform.SetAsFirstSibling();
        int iterations = limit / refreshStep;
        float recalculatedSize = iterations * size + (iterations + 1) * 2;

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, recalculatedSize);

        for (int i = 1; i < iterations; i++)
        {
            GameObject gradation = Instantiate(prefab);
            gradation.transform.SetParent(holder, false);
            if (i < 18)
            {
                gradation.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = ((i + 1) * refreshStep).ToString();
                gradation.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = ((i + 1) * refreshStep).ToString();

                gradation.transform.SetAsFirstSibling();
            }
            else
            {
                gradation.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                    ((i - 18 + 1) * refreshStep).ToString();
                gradation.transform.GetChild(1).GetChild(0).GetComponent<Text>().text =
                    ((i - 18 + 1) * refreshStep).ToString();

                gradation.transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// The unit setting picks the factor and the result is truncated: 50 stays 50 in metric,
    /// becomes 81 in Imperial, and becomes 76 otherwise (76.99 truncated).
    /// </summary>
    private int GetSpeedStep(float speed)
    {
        if (Singleton<GameManager>.Instance.SettingsManager.Metric == Metrics.Metric) return (int) speed;
        if (Singleton<GameManager>.Instance.SettingsManager.Metric == Metrics.Imperial)
            return (int) (speed * mileConverter);
        return (int) (speed * nauticalMileConverter);
    }

    /// <summary>
    /// For non-metric units the altitude argument is ignored and the size is 300 / 3.28084 = 91.44,
    /// truncated to 91.
    /// </summary>
    private int GetAltitudeStep(float altitude)
    {
        if (Singleton<GameManager>.Instance.SettingsManager.Metric == Metrics.Metric) return (int) altitude;
        return (int) (300 / footConverter);
    }

    public void ShowDislpay(bool value)
    {
        this.gameObject.SetActive(value);
    }

    /// <summary>
    /// Speed and altitude text come from the GeneralFunctions converters. The speed tape moves by
    /// the converted speed, the altitude tape by the raw altitude halved, and the pitch tape by
    /// pitch times 10. Roll turns both the pitch tape's parent and rollHolder, and yaw turns
    /// yawHolder, all about the local Z axis.
    /// </summary>
    public void UpdateDisplay(float speed, float altitude, float pitch, float yaw, float roll)
    {
        gradationSpeed.indicatorText.text = GeneralFunctions.GetSpeed(speed) + "" + GeneralFunctions.GetSpeedUnit();
        gradationAltitude.indicatorText.text = GeneralFunctions.GetAltitude(altitude) + "" +
                                               GeneralFunctions.GetAltitudeUnit();

        gradationSpeed.holder.transform.localPosition = new Vector3(gradationSpeed.holder.transform.localPosition.x,
            -(GeneralFunctions.GetSpeed(speed)), gradationSpeed.holder.transform.localPosition.z);
        gradationAltitude.holder.transform.localPosition = new Vector3(
            gradationAltitude.holder.transform.localPosition.x, -(altitude / 2),
            gradationAltitude.holder.transform.localPosition.z);

        gradationPitch.holder.transform.localPosition = new Vector3(gradationPitch.holder.transform.localPosition.x,
            (pitch * 10), gradationPitch.holder.transform.localPosition.z);

        gradationPitch.holder.parent.transform.localEulerAngles = new Vector3(
            gradationPitch.holder.parent.transform.localEulerAngles.x,
            gradationPitch.holder.parent.transform.localEulerAngles.y, roll);
        rollHolder.localEulerAngles = new Vector3(rollHolder.localEulerAngles.x, rollHolder.localEulerAngles.y, roll);
        yawHolder.localEulerAngles = new Vector3(yawHolder.localEulerAngles.x, yawHolder.localEulerAngles.y, yaw);
    }
}
