/*
 * Static helpers shared across the game: an activity spinner, packing a 7×7 grid to and from a
 * flat array, ring-based rotation of jagged grids, screen/world point conversion, rich-text
 * coloring, and conversion of metric values to the unit system in
 * GameManager.Instance.SettingsManager.Metric. Each Get* value converter and its Get*Unit partner
 * read the same setting, so a value and its label agree when called together. Converted values are
 * truncated to int, except pressure.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GeneralFunctions
{


    public static void StartLoadingIndicator()
    {
        Handheld.StartActivityIndicator();
    }

    public static void StopLoadingIndicator()
    {
        Handheld.StopActivityIndicator();
    }





    #region Matricea -> sir & sir -> Matrice
    public static int[][] ConvertArrayToMatrix(int[] sir)
    {
        // The grid is always 7×7 and starts filled with -1, so a null or short input leaves -1 in
        // every unfilled cell.
        int[][] matrice = new int[7][];

        for (int i = 0; i < 7; i++)
        {
            matrice[i] = new int[7];

            for (int j = 0; j < matrice[i].Length; j++)
                matrice[i][j] = -1;
        }

        if (sir == null)
            return matrice;


        for (int i = 0; i < sir.Length; i++)
        {
            // Values are placed row-major, so element 9 lands at [1][2]. An input longer than 49
            // throws IndexOutOfRangeException.
            matrice[i / 7][i % 7] = sir[i];
        }

        return matrice;

    }

    public static int[] ConvertMatrixToArray(int[][] matrix)
    {
        // Treats the input as square and uses the outer length for both dimensions. A 7×7 grid
        // becomes 49 values, in the same order ConvertArrayToMatrix reads them.
        int[] finalSir = new int[matrix.Length * matrix.Length];
        int poz = 0;

        for (int i = 0; i < matrix.Length; i++)
        {
            for (int j = 0; j < matrix.Length; j++)
            {
                finalSir[poz] = matrix[i][j];
                poz++;
            }
        }

        return finalSir;
    }
    #endregion

    #region Convert Input Type
    public static bool IsMobile() //VERIFY IF DEVICE IS MOBILE OR DESKTOP
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            return true;

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the editor, touch input counts as mobile only while a touch is active.
            if (Input.touchCount > 0)
                return true;
        }
        return false;
    }
    #endregion

    public static Vector2 WorldToScreen(Vector3 point3D, Camera _camera)
    {
        return (_camera.WorldToScreenPoint(point3D));
    }

    public static Vector3 ScreenToWorld(Vector2 point2D, Camera _camera)
    {
        Debug.Log(_camera.transform.position.z);
        // ScreenToWorldPoint takes z as the distance from the camera. For an unrotated camera on
        // the z axis, minus its z puts the point on the z = 0 plane.
        return _camera.ScreenToWorldPoint(new Vector3(point2D.x, point2D.y, -_camera.transform.position.z));
    }

    /// <summary>
    /// Multipliers applied to the metric value in non-metric modes. Speed reuses the distance
    /// factors.
    /// </summary>
    static float mileConverter = 0.621371f;
    static float nauticalMileConverter = 0.539957f;
    static float footConverter = 3.28084f;
    static float usTonConverter = 1.10231f;
    static float mmInchConverter = 0.0393701f;


    #region Matricea -> sir & sir -> Matrice
    public static string ConvertMatrixToString<T>(T[][] matrix)
    {
        // The output starts with a newline and puts a space before every value. For example,
        // [[1,2],[3,4]] gives a leading newline, then " 1 2" and " 3 4", each followed by a
        // newline.
        string text = "\n";
        for (int i = 0; i < matrix.Length; i++)
        {
            for (int j = 0; j < matrix[i].Length; j++)
                text = text + " " + matrix[i][j];

            text += '\n';
        }

        return text;
    }
    #endregion

    #region Matrix operations
    public class Point
    {
        public int X;
        public int Y;

        public Point(int _x, int _y)
        {
            X = _x;
            Y = _y;
        }
    }



    //Get the point from originPoint which is at the index of the circle
    public static Point RoundIndexToPoint(int index, int radius)
    {
        // Walks the square ring of the given radius, which has 8·radius cells, starting at
        // (-radius, -radius): X rises along Y = -radius, Y rises along X = radius, X falls along Y
        // = radius, then Y falls along X = -radius. For radius 1, indices 0, 2, 4 and 6 give
        // (-1,-1), (1,-1), (1,1) and (-1,1), and index 7 gives (-1,0). Radius 0 returns the origin
        // before any modulo by zero.
        if (radius == 0)
            return new Point(0, 0);

        Point point = new Point(-radius, -radius);
        // Negative indices are brought into range by adding whole laps, so -1 at radius 1 becomes
        // 7.
        while (index < 0)
            index += radius * 8;

        index = index % (radius * 8);
        int sideLength = radius * 2;

        if (index < sideLength)
            point.X = point.X + index;
        else if ((index = index - sideLength) < sideLength)
        {
            point.X = radius;
            point.Y = point.Y + index;
        }
        else if ((index = index - sideLength) < sideLength)
        {
            point.X = radius - index;
            point.Y = radius;
        }
        else if ((index = index - sideLength) < sideLength)
            point.Y = radius - index;

        return point;
    }


    public static T[][] Rotate45<T>(this T[][] array)
    {
        // The result is square, sized by the larger dimension. An empty outer array fails at
        // array[0].
        int maxLength = Mathf.Max(array.Length, array[0].Length);

        T[][] resultArray = new T[maxLength][];
        for (int i = 0; i < maxLength; i++)
        {
            resultArray[i] = new T[maxLength];
        }

        Point centerResult = new Point((resultArray.Length - 1) / 2, (resultArray[0].Length - 1) / 2);
        Point centerOriginal = new Point((array.Length - 1) / 2, (array[0].Length - 1) / 2);

        for (int radius = 0; radius <= (maxLength - 1) / 2; radius++)
        {
            for (int index = 0; index <= radius * 8; index++)
            {
                Point targetPoint = RoundIndexToPoint(index, radius);
                // Each ring cell moves forward by radius positions, an eighth of the ring's
                // 8·radius cells, which turns the grid 45 degrees around its centre. Result cells
                // with no source keep default(T).
                Point changedPoint = RoundIndexToPoint(index + radius, radius);

                if (centerOriginal.X + targetPoint.X >= 0 && centerOriginal.Y + targetPoint.Y >= 0 && centerOriginal.X + targetPoint.X < array.Length && centerOriginal.Y + targetPoint.Y < array[0].Length)
                    resultArray[centerResult.X + changedPoint.X][centerResult.Y + changedPoint.Y] = array[centerOriginal.X + targetPoint.X][centerOriginal.Y + targetPoint.Y];
            }
        }

        return resultArray;
    }

    public static T[][] Rotate90<T>(this T[][] array)
    {
        // Element [i][j] moves to [j][i], swapping rows and columns, so a 2×3 input gives a 3×2
        // result. Every row is assumed to be as long as array[0].
        T[][] resultArray = new T[array[0].Length][];
        for (int i = 0; i < resultArray.Length; i++)
            resultArray[i] = new T[array.Length];

        for (int i = 0; i < array.Length; i++)
        {
            for (int j = 0; j < array[0].Length; j++)
            {
                resultArray[j][i] = array[i][j];
            }
        }

        return resultArray;
    }

    #endregion








    #region Colored text
    public static string ColoredText(this object initialString, Color color)
    {
        // Alpha is ignored. Red, green and blue are scaled to 0–255 and written as two hex digits
        // each, so Color.red gives <color=#FF0000>.
        string hex = string.Format("#{0:X2}{1:X2}{2:X2}", ((int)(color.r * 255)), ((int)(color.g * 255)), ((int)(color.b * 255)));
        initialString = "<color=" + hex + ">" + initialString + "</color>";

        return initialString.ToString();
    }

    public static string AddSpaceInString(string word)
    {
        List<char> newWord = new List<char>(word.ToCharArray());
        string text = string.Empty;

        // Scanning from the end means an inserted space never shifts letters that are still to be
        // checked. Uppercase letters at index 0 or 1 are not split, so "TitleScreen" gives "Title
        // Screen".
        for (int i = newWord.Count - 1; i > 1; i--)
            if (System.Char.IsUpper(newWord[i]))
                newWord.Insert(i, ' ');


        for (int i = 0; i < newWord.Count; i++)
            text += newWord[i];

        return text;
    }
    #endregion

    #region Distance, Speed, Altitude, Weight Convert
    public static int GetDistance(float distance)
    {
        // The int cast truncates: 100 km shows as 62 in imperial mode and 53 in nautical mode. Any
        // setting other than Metric or Imperial uses the nautical factor.
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return (int)distance;
        else if (GameManager.Instance.SettingsManager.Metric == Metrics.Imperial)
            return (int)(distance * mileConverter);
        else return (int)(distance * nauticalMileConverter);
    }

    public static int GetSpeed(float speed)
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return (int)speed;
        else if (GameManager.Instance.SettingsManager.Metric == Metrics.Imperial)
            return (int)(speed * mileConverter);
        return (int)(speed * nauticalMileConverter);
    }

    public static string GetDistanceUnit()
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return " KM";
        else if (GameManager.Instance.SettingsManager.Metric == Metrics.Imperial)
            return " MI";
        else return " NM";
    }

    public static string GetSpeedUnit()
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return " KMH";
        else if (GameManager.Instance.SettingsManager.Metric == Metrics.Imperial)
            return " MPH";
        else return " KN";
    }

    public static int GetAltitude(float altitude)
    {
        // Both non-metric modes use the foot factor, so 1000 becomes 3280.
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return (int)altitude;
        return (int)(altitude * footConverter);
    }

    public static string GetAltitudeUnit()
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return " m";
        return " ft";
    }


    public static int GetWeight(float weight)
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return (int)weight;
        return (int)(weight * usTonConverter);
    }

    public static string GetWeightUnit()
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return "T";
        return "T";
    }

    internal static float GetAtmosphericPressure(int pressure)
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return pressure;
        // Rounded to two decimals rather than truncated, so 760 becomes 29.92.
        return (float)System.Math.Round(pressure * mmInchConverter, 2);
    }

    internal static string GetAtmosphericPressureUnit()
    {
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
            return "mmHg";
        return "inHg";
    }
    #endregion

}
