/*
 * Runs the game's scripts on the engine classes with no player. Start gives Build to SceneManager
 * as the scene builder and loads Start; each input line then goes through Run, which acts on the
 * live objects, steps one engine frame and prints the state. Build runs inside LoadScene, so
 * BuildStart and BuildFinish make the objects with Make, Add and MakeButton, set the scripts'
 * fields and hook their methods to buttons before any Awake runs. Beyond that wiring, scripts
 * share state through static singletons such as CoinData.Instance and LevelData.Instance, which
 * keep their values across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. It builds scenes Start and Finish the way their scene files would
/// (other scenes are empty), loads Start, then runs one command a line from standard input:
/// click NAME, type NAME TEXT, key Escape, wait SECONDS, finish LEVEL STARS.
/// </summary>
public static class Program
{
    /// <summary>
    /// Start must come first, since it installs the builder and loads the Start scene; the loop
    /// ends with standard input, when ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// The builder must be set before LoadScene, which calls it to fill the new scene; calling
    /// Start again reloads a fresh Start scene, as the tests do.
    /// </summary>
    public static void Start()
    {
        SceneManager.builder = Build;
        SceneManager.LoadScene("Start");
    }

    /// <summary>Runs one command, then a frame, then prints the scene, coins, hints and the screen.</summary>
    public static void Run(string line)
    {
        // At most three parts, so the text of a type command keeps its spaces: "type Code A B"
        // gives type, Code and "A B". A command missing its name or value throws below; an unknown
        // command does nothing but still gets its frame and printout.
        string[] word = line.Split(' ', 3);
        switch (word[0])
        {
            case "click":
                // Find sees only objects active in the hierarchy, so a button on a hidden panel is
                // reported and not clicked, as is a disabled one or one under a CanvasGroup faded
                // to 0.
                GameObject target = GameObject.Find(word[1]);
                Button button = target == null ? null : target.GetComponent<Button>();
                if (button != null && button.enabled && Engine.Visible(target))
                    button.onClick.Invoke();
                else
                    Console.WriteLine("no button to click: " + word[1]);
                break;
            case "type":
                // An empty text is allowed ("type Code" clears the field); a name with no active
                // object or no InputField throws.
                GameObject.Find(word[1]).GetComponent<InputField>().text = word.Length > 2 ? word[2] : "";
                break;
            case "key":
                // The key counts as down only during the next frame, which this command runs
                // below; Enum.Parse throws on a name KeyCode lacks.
                Engine.Press(Enum.Parse<KeyCode>(word[1]));
                break;
            case "wait":
                // Runs whole frames until the clock passes the wait, and the frame below adds one
                // more, so "wait 0.5" moves the clock about 0.52 seconds.
                Engine.Run(float.Parse(word[1]));
                break;
            case "finish":
                // Stands in for the Game scene, which ends a level this way.
                LevelData.Instance.currentLevel = int.Parse(word[1]) - 1;
                LevelData.Instance.currentStarNum = int.Parse(word[2]);
                // Loading destroys the Start scene's objects at once and builds Finish in their
                // place.
                SceneManager.LoadScene("Finish");
                break;
        }
        // Every command ends with one frame, so Start and Update of objects just made or shown run
        // before the printout.
        Engine.Frame();
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", coins " + CoinData.Instance.currentCoinNum + ", hints " + CoinData.Instance.hintNum);
        Console.Write(Engine.Screen());
    }

    /// <summary>
    /// Called by LoadScene while Awake calls are held back, so every field set below is in place
    /// before any script's Awake; other scene names, such as Pay or Game, get no objects.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "Start")
        {
            BuildStart();
        }
        else if (scene == "Finish")
        {
            BuildFinish();
        }
    }

    /// <summary>
    /// The object is made inactive before Add puts scripts on it, so those scripts get Awake only
    /// once it or its parent is activated.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// With a null click the button has no listener, so clicking it does nothing.
    /// </summary>
    static Button MakeButton(string name, GameObject parent, Action click, bool active = true)
    {
        Button button = Add<Button>(name, parent, active);
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// Both scenes call this, because a scene load destroys the previous scene's managers.
    /// PlaySound plays only clips with the names it is given, and the mask starts at alpha 0 so
    /// nothing is covered until a fade.
    /// </summary>
    static void Managers()
    {
        SoundManger sound = Add<SoundManger>("SoundManger");
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        sound.clips = new[] { new AudioClip { name = "Button" }, new AudioClip { name = "Star" }, new AudioClip { name = "CompletePage" } };
        FadeManager fade = Add<FadeManager>("FadeManager");
        fade.mask = fade.gameObject.AddComponent<CanvasGroup>();
        fade.mask.alpha = 0;
    }

    static void BuildStart()
    {
        Managers();
        Add<GameAddSet>("GameAddSet");
        // Built inactive; DailyReward and BuyCoin share this one effect object.
        CoinEffect effect = Add<CoinEffect>("CoinEffect", null, false);

        Duihuanma redeem = Add<Duihuanma>("Duihuanma");
        redeem.startView = Add<StartView>("StartView");
        redeem.panel = Make("RedeemPanel", null, false);
        redeem.Input = Add<InputField>("Code", redeem.panel);
        redeem.TipText = Add<Text>("Tip", redeem.panel);
        redeem.ConfirmBtn = MakeButton("Confirm", redeem.panel, redeem.ExchangeGift);
        redeem.GiftPanelBackBtn = MakeButton("Back", redeem.panel, redeem.Cancel);
        MakeButton("Redeem", null, redeem.Show);

        DailyReward daily = Add<DailyReward>("DailyReward");
        daily.panel = Make("DailyPanel", null, false);
        daily.coinNum = Add<Text>("Coins", daily.panel);
        daily.hintNum = Add<Text>("Hints", daily.panel);
        daily.get = MakeButton("Get", daily.panel, daily.GetAward);
        daily.alreadyGet = MakeButton("AlreadyGot", daily.panel, null, false);
        MakeButton("CloseDaily", daily.panel, daily.Close);
        daily.coinEffect = effect;
        MakeButton("Daily", null, daily.ShowDailyRewardPanel);

        BuyCoin shop = Add<BuyCoin>("BuyCoin");
        shop.panel = Make("ShopPanel", null, false);
        shop.effect = effect;
        shop.items = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // A copy for each pass; a lambda capturing i itself would see 6 for every item once
            // the loop ends.
            int index = i;
            // Item5 starts inactive, so opening the shop shows Item0 to Item4.
            shop.items[i] = MakeButton("Item" + i, shop.panel, () => shop.BuyButtonClick(index), i < 5).gameObject;
        }
        MakeButton("CloseShop", shop.panel, shop.HidePaenl);
        // ShowPanel takes an optional callback, as the tests pass one, so a method group would not
        // convert to Action; a lambda calls it with none.
        MakeButton("BuyCoins", null, () => shop.ShowPanel());

        GameObject popup = Make("TipPopup");
        popup.AddComponent<CanvasGroup>();
        DDTip tip = popup.AddComponent<DDTip>();
        MakeButton("CloseTip", popup, tip.Close);
        MakeButton("ShowTip", null, tip.ShowTip);
    }

    /// <summary>
    /// Three inactive roots named base plus 1 to 3, in order: Hidden("Star") gives Star1, Star2 and
    /// Star3.
    /// </summary>
    static Transform[] Hidden(string name)
    {
        Transform[] hidden = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            hidden[i] = Make(name + (i + 1), null, false).transform;
        }
        return hidden;
    }

    static void BuildFinish()
    {
        Managers();
        FinishManager finish = Add<FinishManager>("FinishManager");
        finish.levelText = Add<Text>("Level");
        finish.stars = Hidden("Star");
        finish.starEffects1 = Hidden("StarEffectA");
        finish.starEffects2 = Hidden("StarEffectB");
        // The banner, Next, the button row and Lucky all start inactive for FinishManager to
        // reveal; Next carries an Image whose colour the tests read.
        GameObject banner = Make("Complete", null, false);
        finish.completeSprite = banner.transform;
        finish.completeSpriteCanvasGroup = banner.AddComponent<CanvasGroup>();
        Button next = MakeButton("Next", null, finish.NextLevel, false);
        next.gameObject.AddComponent<Image>();
        finish.nextButton = next.transform;
        GameObject buttons = Make("Buttons", null, false);
        finish.buttons = buttons.transform;
        MakeButton("Home", buttons, finish.Home);
        MakeButton("Restart", buttons, finish.Restart);
        MakeButton("Shop", buttons, finish.Shop);
        MakeButton("Levels", buttons, finish.LevelSelect);
        finish.luckyButton = MakeButton("Lucky", null, null, false).gameObject;
        RateManager rate = Add<RateManager>("RateManager");
        // A Text component, so Engine.Screen lists the rate panel once it is shown.
        rate.panel = Add<Text>("RatePanel", null, false).gameObject;
    }
}
