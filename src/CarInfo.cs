using System;

/// <summary>
/// 停车格上一辆车的存档信息
/// </summary>
[Serializable]
public class CarInfo
{
    /// <summary>
    /// Id is also this entry's key in the car info dictionaries.
    /// </summary>
    public int Id;        //车辆ID 1..15
    public int parkId;    //停车格ID
    public int Lv;        //车辆等级
    public double price;  //购买价格
}
