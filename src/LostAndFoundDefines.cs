/*
 * Lost-item kinds and lost-and-found results start at one, which leaves zero unnamed in both.
 */
using UnityEngine;


public enum eLostAndFoundType
{
    Ring = 1,
    Backbag,
    Cellphone,
    Handbags,
    Basket,
    Hat,
    Book,
    Fan
}
public enum eRedDotType
{
    LostAndFound,
}
public enum eLostAndFoundResult
{
    privateSucceed = 1,
    privateFail,
    returnSucceed,
    returnFail,
}
