using UnityEngine;

public class LandingHelp : MonoBehaviour
{

    #region Private Variables

    bool initialized;
    GameObject torus;

    Transform point1;
    Transform point2;
    Transform point3;
    Transform point4;
    Transform point2Forward;
    Transform point3Forward;

    Transform point3Left;
    Transform point3Right;
    Transform point3LefBackwards;
    Transform point3leftForward;
    Transform point3RightBackwards;
    Transform point3RightForward;

    Transform helpHolder;


    /// <summary>
    /// Maximul size of the scale of the plane helper. 
    /// </summary>
    const int maxScale = 20;

    Vector3 circleDirection;
    Vector3 airportDirection;
    Vector3 perpendicular;
    GameObject emptyObject;
    bool left;
    bool front;
    int nrCirclesRunway = 3;
    #endregion

    /// <summary>
    /// Create a runway for the plane to land on.
    /// </summary>
    /// <param name="tileHolder">
    /// The parent of the helper objects.
    /// </param>
    /// <param name="first">
    /// The first point on the landing runway.
    /// </param>
    /// <param name="last">
    /// The last point on the landing runway.
    /// </param>
    /// <param name="plane">
    /// The player plane.
    /// </param>
    public void Activate(Transform tileHolder, Transform first,Transform last, Transform plane)
    {
        initialized = true;
        helpHolder = new GameObject("HelpHolder").transform;
        helpHolder.SetParent(tileHolder);
        torus = Resources.Load<GameObject>("Help/Torus");

        circleDirection = last.position - first.position;
        airportDirection = (new Vector3(last.position.x, 0, last.position.z) - new Vector3(first.position.x, 0, first.position.z)).normalized;

        emptyObject =new GameObject();
        emptyObject.hideFlags = HideFlags.HideInHierarchy;

        point3 = Instantiate(emptyObject, first.position, first.rotation,helpHolder).transform;
        point3.name = "point3";

        point3Forward = Instantiate(emptyObject, first.position, Quaternion.LookRotation(circleDirection), helpHolder).transform;
        point3Forward.Translate(circleDirection.normalized * -2500, Space.World);
        point3Forward.name = "point3Forward";

        point3Left = Instantiate(emptyObject, first.position, first.rotation, helpHolder).transform;
        point3Left.Translate(Quaternion.AngleAxis(-90, Vector3.up) * airportDirection * 5000, Space.World);
        point3Left.position = new Vector3(point3Left.position.x, point3Forward.position.y, point3Left.position.z);
        point3Left.name = "point3Left";

        point3LefBackwards = Instantiate(emptyObject, point3Left.position, point3Left.rotation, helpHolder).transform;
        point3LefBackwards.Translate(airportDirection * 5000, Space.World);
        point3LefBackwards.name = "point3LefBackwards";

        point3leftForward = Instantiate(emptyObject, point3Left.position, point3Left.rotation, helpHolder).transform;
        point3leftForward.Translate(airportDirection * -5000, Space.World);
        point3leftForward.name = "point3leftForward";

        point3Right = Instantiate(emptyObject, first.position, first.rotation, helpHolder).transform;
        point3Right.Translate(Quaternion.AngleAxis(90, Vector3.up) * airportDirection * 5000, Space.World);
        point3Right.position = new Vector3(point3Right.position.x, point3Forward.position.y, point3Right.position.z);
        point3Right.position = CheckPoint(point3Right);
        point3Right.name = "point3Right";

        point3RightBackwards = Instantiate(emptyObject, point3Right.position, point3Right.rotation, helpHolder).transform;
        point3RightBackwards.Translate(airportDirection * 5000, Space.World);
        point3RightBackwards.name = "point3RightBackwards";

        point3RightForward = Instantiate(emptyObject, point3Right.position, point3Right.rotation, helpHolder).transform;
        point3RightForward.Translate(airportDirection * -5000, Space.World);
        point3RightForward.name = "point3RightForward";

        point4 = Instantiate(emptyObject, last.position, last.rotation, helpHolder).transform;
        point4.name = "point4";

        point1 = Instantiate(emptyObject, plane.position, Quaternion.LookRotation(plane.forward), helpHolder).transform;
        point1.name = "point1";

        point2 = Instantiate(emptyObject, plane.position, Quaternion.LookRotation(plane.forward), helpHolder).transform;
        point2.Translate(plane.forward * 1000, Space.World);
        point2.name = "point2";

        point2Forward = Instantiate(emptyObject, point2.position, Quaternion.LookRotation(point2.forward), helpHolder).transform;
        point2Forward.Translate(point2.forward * 2500, Space.World);
        point2Forward.name = "point2Forward";

        left = IsLeft(point1.position, point3Left.position, point3Right.position);
        front = IsFront(point1.position, point4.position, point3Forward.position);


        if (front)//Weird lines front impossible
        {
            DrawCurve(10, nrCirclesRunway, point2.position, point2Forward.position, point3Forward.position, point3.position, circleDirection);

        }
        else if (left)//Left
        {
            DrawCurve(10, maxScale, point2.position, point2Forward.position, point3RightBackwards.position, point3Right.position, point3Right.forward);
            DrawCurve(10, nrCirclesRunway, point3Right.position, point3RightForward.position, point3Forward.position, point3.position, point3Right.forward);

        }
        else//Right
        {
            DrawCurve(10, maxScale, point2.position, point2Forward.position, point3LefBackwards.position, point3Left.position, point3Left.forward);
            DrawCurve(10, nrCirclesRunway, point3Left.position, point3leftForward.position, point3Forward.position, point3.position, point3Left.forward);

        }

        DrawLine(nrCirclesRunway, 1, point3.position, point4.position, circleDirection);


        DrawLine(nrCirclesRunway - 1, maxScale, point1.position, point2.position, plane.forward);
    }

    private Vector3 CheckPoint(Transform point3Right)
    {
        Vector3 position = point3Right.position;
        RaycastHit hit;
        for (float length = 0; Physics.Raycast(position, -Vector3.up,out hit, Mathf.Infinity) && length < 1000; length = hit.distance)
        {
            position.y= position.y + 10;
        }

        return position;

    }

    private bool IsFront(Vector3 plane, Vector3 runway, Vector3 airportFront)
    {
        plane.y = runway.y = airportFront.y = 0;
        if (Vector3.Distance(plane, runway) > Vector3.Distance(plane, airportFront))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsLeft(Vector3 plane, Vector3 left, Vector3 right)
    {
        plane.y = left.y = right.y =0;
        if (Vector3.Distance(plane, left) > Vector3.Distance(plane, right))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Create a runway for the plane to land on.
    /// </summary>
    /// <param name="nrOfCircles">
    /// Number of circles.
    /// </param>
    /// <param name="initialScale">
    /// The initial scale of the required circles.
    /// </param>
    /// <param name="point1">
    /// Point 1.
    /// </param>
    /// <param name="point2">
    /// Point 2.
    /// </param>
    /// <param name="point3">
    /// Point 3.
    /// </param>
    /// <param name="point4">
    /// Point 4.
    /// </param>
    /// <param name="initialDirection">
    /// Initial direction for the first circle.
    /// </param>
    private void DrawCurve(int nrOfCircles, int initialScale, Vector3 point1, Vector3 point2, Vector3 point3, Vector3 point4, Vector3 initialDirection)
    {
        Vector3 circleDirection = initialDirection;
        Vector3 circlePrevoiusPosition = point4;

        Vector3 helperPosition = CalculateCubicBezierPoint(1, point1, point2, point3, point4);
        Transform circle = Instantiate(torus, helperPosition, Quaternion.LookRotation(circleDirection), helpHolder).transform;
        circle.name = "Curve-" + nrOfCircles;
        circle.localScale = new Vector3(initialScale, initialScale, initialScale);

        for (int index = nrOfCircles - 1; index >= 1; index--)
        {

            float t = (float)index / (float)nrOfCircles;
            helperPosition = CalculateCubicBezierPoint(t, point1, point2, point3, point4);
            circle = Instantiate(torus, helperPosition, Quaternion.LookRotation(circleDirection), helpHolder).transform;
            circle.name = "Curve-" + index;
            int scale = initialScale + nrOfCircles - index;
            if (scale > maxScale)
                scale = maxScale;
            circle.localScale = new Vector3(scale, scale, scale);
            circleDirection = circlePrevoiusPosition - circle.position;
            circlePrevoiusPosition = circle.position;
        }
    }

    /// <summary>
    /// Create a line for the plane to land on.
    /// </summary>
    /// <param name="nrOfCircles">
    /// Number of circles.
    /// </param>
    /// <param name="initialScale">
    /// The initial scale of the required circles.
    /// </param>
    /// <param name="point1">
    /// Point 1.
    /// </param>
    /// <param name="point2">
    /// Point 2.
    /// </param>
    /// <param name="circleDirection">
    /// Initial direction for the first circle.
    /// </param>
    private void DrawLine(int nrOfCircles, int initialScale, Vector3 point1, Vector3 point2, Vector3 circleDirection)
    {
        for (int index = nrOfCircles; index >= 0; index--)
        {

            float t = (float)index / (float)nrOfCircles;
            Vector3 helperPosition = CalculateStraightLine(t, point1, point2);
            Transform circle = Instantiate(torus, helperPosition, Quaternion.LookRotation(circleDirection), helpHolder).transform;
            circle.name = "Line-" + index;
            int scale = initialScale + nrOfCircles - index;
            if (scale > maxScale)
                scale = maxScale;

            circle.localScale = new Vector3(scale, scale, scale);

        }
    }

    /// <summary>
    /// Calculates a point of bezier curve.
    /// </summary>
    /// <param name="t">
    /// The normalized offset.
    /// </param>
    /// <param name="p0">
    /// The first point.
    /// </param>
    /// <param name="p1">
    /// The second point.
    /// </param>
    /// <param name="p2">
    /// The third point.
    /// </param>
    /// <param name="p3">
    /// The fourth point.
    /// </param>
    /// <returns> 
    /// Returns a point on the line.
    /// </returns>
    Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 result = uuu * p0;
        result += 3 * uu * t * p1;
        result += 3 * u * tt * p2;
        result += ttt * p3;

        return result;
    }

    /// <summary>
    /// Calculates a point of straigh line.
    /// </summary>
    /// <param name="t">
    /// The normalized offset.
    /// </param>
    /// <param name="p0">
    /// The first point.
    /// </param>
    /// <param name="p1">
    /// The second point.
    /// </param>
    /// <returns> 
    /// Returns a point on the line.
    /// </returns>
    Vector3 CalculateStraightLine(float t, Vector3 p0, Vector3 p1)
    {
        return p0 + t * (p1 - p0);
    }

    private void Update()
    {
        if (initialized==false)
            return;
        Debug.DrawLine(point2.position, point2Forward.position, Color.red);
        Debug.DrawLine(point3.position, point3Forward.position, Color.red);
        Debug.DrawLine(point3Left.position, point3LefBackwards.position, Color.blue);
        Debug.DrawLine(point3Right.position, point3RightBackwards.position, Color.blue);
        Debug.DrawLine(point3Left.position, point3leftForward.position, Color.red);
        Debug.DrawLine(point3Right.position, point3RightForward.position, Color.red);
        Debug.DrawLine(point3.position, point3Left.position, Color.yellow);
        Debug.DrawLine(point3.position, point3Right.position, Color.yellow);
        Debug.DrawLine(point4.position, point3.position, Color.yellow);
        Debug.DrawRay(point3.position, airportDirection * 1000);

    }

    public void Deactivate()
    {
        initialized = false;
        Destroy(emptyObject);
        if (helpHolder != null)
        {
            Destroy(helpHolder.gameObject);
        }
    }
}
