/*
 * Shop products numbered explicitly from 1 to 12, so each number stays fixed even if the entries
 * are reordered.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public enum ShopProductNames
{
    TraineePack = 1,
    JuniorPack = 2,
    SecondOfficerPack = 3,
    FirstOfficerPack = 4,
    Captain = 5,
    TraineePackHard = 6,
    JuniorPackHard = 7,
    SecondOfficerPackHard = 8,
    FirstOfficerPackHard = 9,
    CaptainHard = 10,
    AdsFree = 11,
    Subscription = 12
}
