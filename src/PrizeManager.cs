/// <summary>
/// Pays 35 per unit of distance, rounded down to a whole hundred: distance 10 gives 350, which
/// becomes 300.
/// </summary>
public class PrizeManager
{
    public static int GetPrize(float distance, PlaneName currentPlane)
    {
        return (int) (distance*35)/100*100;
    }
}
