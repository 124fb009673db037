public class PrizeManager
{
    public static int GetPrize(float distance, PlaneName currentPlane)
    {
        var prize = (int) (distance*35)/100*100;


        return prize;
    }
}
