/*
 * Computes a route-length coefficient from two airports' latitudes. GetCoefficient scales
 * 2π·raza·cos(latitude) by coeficientLaEcuator over circumferintaPamantEcuator and never returns
 * less than 10. GetEarthCoefficient averages the two airports' values.
 */
using UnityEngine;


public class EarthDistance : MonoBehaviour
{
    static float circumferintaPamantEcuator = 36575000f;
    static float coeficientLaEcuator = 16 * 2;          // 16x DE LA POLI // 32x LA ECUATOR, ( 32 /  2 = 16)
    public static float GetEarthCoefficient(int firstAirportIndex, float firstAirportLatitude, int secondAirportIndex, float secondAirportLatitude)
    {
        float firstLatitudeCoeff, secondLatitudeCoeff;

        // Indices below 7 and indices from 7 up form two groups. For a pair that crosses groups,
        // each value is first averaged with 32. For example, latitudes 0 and 60 become
        // (35.02+32)/2 and (17.51+32)/2, which average to 29.13 instead of 26.27.
        if ((firstAirportIndex >= 7 && secondAirportIndex < 7) || (firstAirportIndex < 7 && secondAirportIndex >= 7))
        {
            ///Airports are on another continent
            firstLatitudeCoeff = (GetCoefficient(firstAirportLatitude) + coeficientLaEcuator) / 2;
            secondLatitudeCoeff = (GetCoefficient(secondAirportLatitude) + coeficientLaEcuator) / 2;
        }
        else
        {
            firstLatitudeCoeff = GetCoefficient(firstAirportLatitude);
            secondLatitudeCoeff = GetCoefficient(secondAirportLatitude);
        }

        return (firstLatitudeCoeff + secondLatitudeCoeff) / 2;
    }

    public static float GetCoefficient(float degree)
    {
        float raza = 6371000f;
        float radPamantLatitudine = 2 * UnityEngine.Mathf.PI * raza * Mathf.Cos(Mathf.Deg2Rad * degree);

        float distLatitudeAngle = radPamantLatitudine * coeficientLaEcuator / circumferintaPamantEcuator;

        // Abs takes care of the cosine's sign. Near the poles the floor of 10 applies: 80° alone
        // would give about 6.08.
        if (Mathf.Abs(distLatitudeAngle) < 10)
            return 10;

        return Mathf.Abs(distLatitudeAngle);
    }


}
