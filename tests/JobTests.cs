// One test a job of shared/jobs.md, played on the example's scene through its commands, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Scene.Start();
    }

    string Said => output.ToString();
    static PlayerController Player => Scene.Player;
    static GameManager Game => GameManager.Instance;
    static float Speed => InputController.Instance.speed;
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static bool On(string name) => GameObject.Find(name) != null;
    static string State => Player.GetComponentInChildren<Character>().states.First(s => s.activeSelf).name;

    static void Run(params string[] lines) => Array.ForEach(lines, Commands.Run);
    static void Start() => Run("click Play", "click TutorialOk");
    static void Die(string hurdle = "Shredder") => Run("hit " + hurdle, "frames 20");

    static bool Eventually(Func<bool> condition, int frames = 300)
    {
        for (int i = 0; i < frames; i++, PlayerLoop.Frame(1 / 60f))
            if (condition())
                return true;
        return false;
    }

    [Fact]
    public void MenuAtStartShowsWhatWasSaved()
    {
        PlayerPrefs.SetInt("Best", 7);
        PlayerPrefs.SetInt("Coin", 3);
        PlayerPrefs.SetInt("Mute", 1);
        Scene.Start();
        Assert.Equal("Best: 7", Text("Menu Best"));
        Assert.Equal("3", Text("Coins"));
        Assert.Equal("SoundOff", Scene.AudioIcon.sprite.name);
        Assert.Contains("Login success", Said);
        Assert.Contains("Ad: banner shown", Said);
        var moved = new List<AdEffected>();
        Scene.Canvas.GetComponentsInChildren(true, moved);
        Assert.Equal(-150, moved[0].GetComponent<RectTransform>().anchoredPosition3D.y);
    }

    [Fact]
    public void PlayShowsTheTutorialOnceThenHoldingRunsFaster()
    {
        Run("click Play");
        Assert.True(On("Tutorial"));
        Assert.Equal(0, Time.timeScale);
        Run("click TutorialOk", "down 100 100", "frames 40");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Locked);
        Assert.Equal(12, Speed, 2);
        Run("up 100 100", "frames 100");
        Assert.Equal(2, Speed, 2);
        Assert.True(int.Parse(Text("Score")) > 0);
        Run("click Pause", "click Home", "click Play");
        Assert.False(On("Tutorial"));
    }

    [Fact]
    public void SwipeUpJumpsAndLandingEndsTheJump()
    {
        Start();
        Run("down 100 100", "frames 1", "up 100 400", "frames 10");
        Assert.Contains("Sound: Jump", Said);
        Assert.True(Player.jumping);
        Assert.True(Player.transform.position.y > -1.5f);
        Run("hit Floor", "frames 100");
        Assert.False(Player.jumping);
        Assert.Equal(2, Speed, 2);
    }

    [Fact]
    public void SwipesInsideTheDeadZoneOrSidewaysDoNotJump()
    {
        Start();
        Run("down 100 100", "frames 1", "up 100 130", "frames 1", "down 100 100", "frames 1", "up 400 100", "frames 1");
        Assert.DoesNotContain("Jump", Said);
        Assert.False(Player.jumping);
    }

    [Fact]
    public void CoinIsCollectedSavedAndAnimated()
    {
        Start();
        Run("hit Coin");
        Assert.Contains("Sound: Coin", Said);
        Assert.Equal(1, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("1", Text("Coins"));
        Assert.True(GameObject.Find("Coins").transform.localScale.x < 1);
        Assert.False(Pooler.Instance.GetCollectible(0).gameObject.activeSelf);
        Run("frames 30");
        Assert.Equal(1, GameObject.Find("Coins").transform.localScale.x);
    }

    [Fact]
    public void PowerUpArmoursAndArmourTakesOneHit()
    {
        Start();
        Run("hit Power");
        Assert.True(Player.armour.IsEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Run("hit Power");
        Assert.Equal(1, PlayerPrefs.GetInt("Coin"));
        Run("hit Shredder");
        Assert.False(Player.armour.IsEnabled);
        Assert.False(Game.Locked);
        Assert.Equal("None", State);
    }

    [Fact]
    public void EveryHurdleKillsWithItsImpactAndSound()
    {
        Start();
        Run("down 100 100", "frames 60");
        string[] impacts = { "Cut", "Cut", "Cut", "Cut", "Cut", "Burn", "Smash", "Boil" };
        for (int i = 0; i < Scene.Hurdles.Length; i++)
        {
            output.GetStringBuilder().Clear();
            Die(Scene.Hurdles[i]);
            Assert.True(Game.Locked);
            Assert.Equal(impacts[i], State);
            Assert.Contains(impacts[i] == "Cut" ? "Sound: Scream" : "Sound: " + impacts[i], Said);
            if (i == 0)
            {
                Assert.True(PlayerPrefs.GetInt("Best") > 0);
                Assert.Contains("Update Score Success", Said);
                Assert.True(On("RevivePopup"));
                Run("click NoThanks", "frames 20");
                Assert.Equal("Score: " + Text("Score"), Text("GameOver Score"));
                Assert.Equal("Best: " + PlayerPrefs.GetInt("Best"), Text("GameOver Best"));
                Assert.Equal("Go home noob.", Text("Message"));
            }
            else
                Run("click NoThanks", "frames 20");
            Run("click Retry");
        }
    }

    [Fact]
    public void ReviveThrowsThePlayerBackIntoPlayOnceARun()
    {
        Start();
        Die();
        Run("click Revive", "frames 70");
        Assert.Contains("Ad: rewarded video watched", Said);
        Assert.Contains("Reviving now", Said);
        Assert.Equal("None", State);
        Run("hit Carrot", "frames 25");
        Assert.Contains("Physics: force (0.00, 1000.00) on Player", Said);
        Assert.True(Speed > InputController.Instance.MaxSpeed);
        Run("hit Floor", "frames 40");
        Assert.True(Speed < 1);
        Assert.True(Game.Locked);
        Run("frames 30");
        Assert.False(Game.Locked);
        Die();
        Assert.False(On("RevivePopup"));
        Assert.Equal("Oops, tough luck.", Text("Message"));
    }

    [Fact]
    public void DecliningShowsGameOverAndEverySecondGameOverAnInterstitial()
    {
        Start();
        Die();
        Run("click NoThanks", "frames 20");
        Assert.True(On("GameOver"));
        Assert.DoesNotContain("interstitial", Said);
        Run("click Retry");
        Die();
        Run("click NoThanks", "frames 20");
        Assert.Contains("Ad: interstitial shown", Said);
        Assert.True(On("GameOver"));
    }

    [Fact]
    public void RetryAndHomeStartAgain()
    {
        Start();
        Run("down 100 100", "frames 60", "hit Coin");
        Die();
        Run("click NoThanks", "frames 20", "click Retry");
        Assert.Equal("0", Text("Score"));
        Assert.False(Game.Locked);
        Assert.Equal("None", State);
        Die();
        Run("click NoThanks", "frames 20", "click GameOverHome");
        Assert.True(On("Menu"));
        Assert.True(Game.Locked);
        int best = PlayerPrefs.GetInt("Best");
        Run("click Play", "click Pause", "click Home");
        Assert.True(On("Menu"));
        Assert.Equal("Best: " + best, Text("Menu Best"));
        Assert.Equal("1", Text("Coins"));
    }

    [Fact]
    public void PauseStopsTimeAndLowersTheMusic()
    {
        Start();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.4f, music.volume);
        Assert.Equal("Score: 0", Text("Pause Score"));
        Assert.Equal("Best: 0", Text("Pause Best"));
        Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void MuteSilencesEverythingAndIsSaved()
    {
        Run("click Mute", "key N", "frames 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().mute);
        Assert.Equal("SoundOff", Scene.AudioIcon.sprite.name);
        Assert.DoesNotContain("Sound:", Said);
        Run("click Mute");
        Assert.False(GameObject.Find("Effects").GetComponent<AudioSource>().mute);
        Assert.Equal("SoundOn", Scene.AudioIcon.sprite.name);
    }

    [Fact]
    public void KeyNPlaysTheTestSound()
    {
        Run("key N", "frames 1");
        Assert.Contains("Sound: Jump", Said);
    }

    [Fact]
    public void ShopBuysAndSelectsCharacters()
    {
        PlayerPrefs.SetInt("Coin", 7);
        Run("click Shop", "click Item1");
        Assert.Equal(2, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("Selected", Text("Item1 Info"));
        Assert.Equal("Select", Text("Item0 Info"));
        Assert.Equal("Tomato", Player.GetComponentInChildren<Character>().gameObject.name);
        Run("click Item0");
        Assert.Equal("Broccoli", Player.GetComponentInChildren<Character>().gameObject.name);
        Assert.Equal("Select", Text("Item1 Info"));
    }

    [Fact]
    public void ShopRefusesTooFewCoinsBundledAndUnavailableItems()
    {
        PlayerPrefs.SetInt("Coin", 4);
        Run("click Shop", "click Item1");
        Assert.Equal("Locked", Text("Item1 Info"));
        PlayerPrefs.SetInt("Coin", 500);
        Run("click Item2", "click Item3");
        Assert.Equal("Locked", Text("Item2 Info"));
        Assert.Equal("Bundled Item", Text("Item2 Price"));
        Assert.Equal("Coming Soon", Text("Item3 Info"));
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("Selected", Text("Item0 Info"));
    }

    [Fact]
    public void PurchasesFailUnpaidAndOnlyAPaidOneUnlocks()
    {
        Run("click RemoveAds", "click UnlockAll", "click Shop", "click Bundle");
        Assert.Contains("Purchasing: Purchase Failed because PaymentDeclined", Said);
        Assert.Contains("Purchasing: Failed becuse PaymentDeclined", Said);
        Assert.True(AdManager.Instance.InterstitialAvailable);
        Assert.Equal("Locked", Text("Item1 Info"));
        GameObject.Find("Bundle").GetComponent<IAPButton>().onPurchaseComplete(null);
        Assert.Equal("Select", Text("Item2 Info"));
        Run("click ExitShop");
        GameObject.Find("RemoveAds").GetComponent<IAPButton>().onPurchaseComplete(null);
        GameObject.Find("UnlockAll").GetComponent<IAPButton>().onPurchaseComplete(null);
        Assert.Contains("Ad: banner removed", Said);
        Assert.False(AdManager.Instance.InterstitialAvailable);
        Run("click Shop");
        Assert.Equal("Select", Text("Item1 Info"));
        Application.internetReachability = NetworkReachability.NotReachable;
        Scene.Start();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        output.GetStringBuilder().Clear();
        Run("click RemoveAds");
        Assert.DoesNotContain("Store", Said);
    }

    [Fact]
    public void LeaderboardSignsInShowsAndTakesTheBest()
    {
        Start();
        Run("down 100 100", "frames 60");
        Die();
        Run("click NoThanks", "frames 20", "click GameOverHome", "click Leaderboard");
        Assert.Contains("local-player " + PlayerPrefs.GetInt("Best"), Said);
        PlayGamesPlatform.Instance.SignOut();
        output.GetStringBuilder().Clear();
        Run("click Leaderboard");
        Assert.Contains("Login success", Said);
        PlayerPrefs.DeleteAll();
        output.GetStringBuilder().Clear();
        Scene.Start();
        Assert.Contains("Login success" + Environment.NewLine + "Update Score Success", Said);
    }

    [Fact]
    public void LeavingTheShopShowsAnInterstitialThenTheAnimatedMenu()
    {
        Run("frames 30", "click Shop", "click ExitShop");
        Assert.Contains("Ad: interstitial shown", Said);
        Assert.True(On("Menu"));
        Assert.True(GameObject.Find("Play").transform.localScale.x < 1);
        Run("frames 30");
        Assert.Equal(1, GameObject.Find("Play").transform.localScale.x);
    }

    [Fact]
    public void RateUsMoreGamesAndQuit()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Run("click RateUs", "click MoreGames", "click Quit");
        Assert.Contains("Opening https://play.google.com/store/apps/details?id=", Said);
        Assert.Contains("Opening https://play.google.com/store/apps/dev?id=", Said);
        Assert.True(quit);
    }

    [Fact]
    public void HurdlesMoveAndLeavePlay()
    {
        Hurdle[] hurdles = Enumerable.Range(0, 8).Select(i => Pooler.Instance.GetHurdle(i)).ToArray();
        Array.ForEach(hurdles, h => h.ActivateHurdle());
        Transform Part(int i) => hurdles[i].transform.GetChild(0);
        Color Glow(int i) => hurdles[i].transform.GetChild(1).GetComponent<SpriteRenderer>().color;
        Assert.True(Eventually(() => Part(0).position.y > hurdles[0].transform.position.y + 0.5f && Part(0).rotation.z != 0));
        Assert.True(Eventually(() => Part(2).rotation.z < -0.3f));
        Assert.True(Eventually(() => Part(3).localPosition.x > 0.5f));
        Assert.True(Eventually(() => Glow(4).a > 0.9f) && Eventually(() => Part(4).localPosition.y > 1));
        Assert.True(Eventually(() => Glow(5).a > 0.9f) && Eventually(() => Part(5).localScale.y < 1 && Part(5).GetComponent<Collider2D>().enabled));
        Assert.True(Eventually(() => Glow(6).a > 0.9f) && Eventually(() => Part(6).rotation.z > 0.3f));
        Bubble bubble = hurdles[7].GetComponentInChildren<Bubble>();
        Assert.True(Eventually(() => bubble.GetComponent<Animator>().GetBool("Burst")));
        bubble.OnBurstCompleted();
        Assert.False(bubble.GetComponent<Animator>().GetBool("Burst"));
        Assert.True(Eventually(() => bubble.GetComponent<Animator>().GetBool("Burst")));
        Collider2D floor = GameObject.Find("Floor").GetComponent<Collider2D>();
        hurdles[4].gameObject.SendMessage("OnTriggerEnter2D", floor);
        hurdles[6].gameObject.SendMessage("OnTriggerEnter2D", floor);
        Assert.Contains("Sound: Blade", Said);
        Assert.Contains("Sound: Explode", Said);
        Array.ForEach(hurdles, h => h.ResetForReuse());
        Assert.All(hurdles, h => Assert.False(h.gameObject.activeSelf));
    }

    [Fact]
    public void PoolHandsOutHiddenCopiesUntilAllAreOut()
    {
        Assert.False(Pooler.Instance.GetHurdle(1).gameObject.activeSelf);
        Start();
        Run("hit Shredder", "hit Shredder", "hit Shredder");
        Assert.DoesNotContain("free", Said);
        Run("hit Shredder");
        Assert.Contains("No Shredder free in the pool", Said);
        Assert.Null(Pooler.Instance.GetHurdle(1));
    }

    [Fact]
    public void ParabolaFliesItsObjectToTheTarget()
    {
        Transform projectile = GameObject.Find("Projectile").transform;
        Assert.True(Eventually(() => projectile.position.y > 4));
        Run("frames 120");
        Assert.True(Vector3.Distance(projectile.position, GameObject.Find("Target").transform.position) < 0.3f);
    }

    [Fact]
    public void GodModIgnoresDeathAndByPassRevivesWithoutAnAd()
    {
        Start();
        Game.godMod = true;
        Run("hit Shredder");
        Assert.False(Game.Locked);
        Game.godMod = false;
        Game.byPassAdCheck = true;
        Die();
        Run("click Revive", "frames 70");
        Assert.DoesNotContain("Ad: rewarded", Said);
        Assert.Contains("Reviving now", Said);
    }
}
