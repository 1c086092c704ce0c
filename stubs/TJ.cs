// Stand-in for the game's ad, billing and analytics SDK (the TJ* classes): only the members the
// game's scripts call. Nothing is sold and no ad is served: billing answers unpaid unless a test sets
// TJIap.paid, and ads, toasts and events are printed.
using System;
using System.Collections.Generic;

namespace TJ.DevKit
{
    public enum EventType { 发放奖励, 不发奖励 }
}

public static class TJIap
{
    /// <summary>Only a test's own call sets this.</summary>
    public static bool paid;

    public class Product
    {
        public string id;
        public float price;
        public string description;
    }

    public class Param
    {
        public Product product = new Product();
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
    }

    public static void Purchase(Param param)
    {
        Console.WriteLine("purchase: " + param.product.id + " " + param.product.price + " " + param.product.description);
        param.cbi[paid ? TJ.DevKit.EventType.发放奖励 : TJ.DevKit.EventType.不发奖励]();
    }
}

public static class TJApp
{
    public static string channel = "";

    public static void ShowToast(string text)
    {
        Console.WriteLine("toast: " + text);
    }
}

public static class TJAds
{
    public static bool freeAd;

    public class Param
    {
    }

    public static void ShowNormal(Param param = null)
    {
        if (!freeAd) Console.WriteLine("ad shown");
    }
}

public static class TJCfg
{
    public static bool adOpen = true;
}

public static class TJGA
{
    public static void Event(string name)
    {
        Console.WriteLine("event: " + name);
    }
}

public static class TJGsa
{
    public class Param
    {
        public string id;
    }

    public static void Event(Param param)
    {
        Console.WriteLine("event: " + param.id);
    }
}
