/*
 * Runs the shop and point shop scenes in one of two ways. Some tests step the engine in-process
 * with PlayerRun.Load, EngineHost.RunFor and PlayerRun.Click, then inspect objects. Others give
 * PlayerRun.Play a command script and check the printed lines. Save writes a temporary save file
 * that Load or the --save argument reads, and each test that makes one deletes it after its
 * checks. EngineHost.Offline and StoreStandIn.AnswerPaid are statics shared by every test, so a
 * test that changes one puts it back.
 */
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>A save file holding these PlayerPrefs ints; the welcome description already seen.</summary>
	private static string Save(params (string key, int value)[] entries)
	{
		string save = Path.GetTempFileName();
		// Each entry becomes one tab-separated line with the key, "int" and the value. FirstBoot =
		// 1 is always appended, so Save(("NinjaPoint", 500)) writes two lines.
		File.WriteAllLines(save, entries.Append((key: "FirstBoot", value: 1)).Select(e => e.key + "\tint\t" + e.value));
		return save;
	}

	private static string Label(string name)
	{
		return Program.Find(name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void ACategoryShowsItsPartsWithTheirPricesAndTheOwnedOnesSoldOut()
	{
		// Owning part 0 of category 2, which Button03 opens, makes icon_01 show sold out in that
		// category.
		string save = Save(("PartsFlg_2_0", 1));
		PlayerRun.Load("ShopScene", save);
		EngineHost.RunFor(1f);
		PlayerRun.Click("Button03");
		EngineHost.RunFor(0.5f);

		Transform icons = Program.Find("body_icon").transform;
		Assert.Equal(24, icons.childCount);
		Assert.True(icons.Find("icon_01/soldout").gameObject.activeSelf);
		// A sold-out icon has no BoxCollider, so it cannot be tapped.
		Assert.Null(icons.Find("icon_01").GetComponent<BoxCollider>());
		Assert.False(icons.Find("icon_02/soldout").gameObject.activeSelf);
		// the price is drawn digit by digit, the highest on the left
		Transform price = icons.Find("icon_02/price");
		// Digit children are named num_<digit>, and num_pt is skipped. They are stored lowest
		// digit first, so num_0, num_2, num_1 reversed reads "120".
		string digits = string.Concat(Enumerable.Range(0, price.childCount).Select(i => price.GetChild(i).name)
			.Where(n => n.StartsWith("num_") && n != "num_pt").Select(n => n.Substring(4)).Reverse());
		Assert.Equal(ClothManager.PriceList(2)[1].ToString(), digits);
		// The open category's button is disabled, and Parts01 is hidden.
		Assert.False(Program.Find("Button03").GetComponent<UIButton>().isEnabled);
		Assert.False(Program.Find("Parts01").activeSelf);
		File.Delete(save);
	}

	[Fact]
	public void BuyingAPartWithEnoughPointsTakesThePointsAndKeepsItOwned()
	{
		string save = Save(("NinjaPoint", 5000));
		// The part costs 1000, so 5000 points become 4000, shown as '4,000pt'.
		string output = PlayerRun.Play("wait 1\nclick Button01\nwait 0.5\nclick icon_01\nwait 0.5\nclick YesButton\nwait 1\nshow PointLabel\nsave\nquit\n", "--save", save, "ShopScene");
		Assert.Contains("sound: se_shop", output);
		Assert.Contains("text '4,000pt'", output);
		Assert.Contains("NinjaPoint = 4000", output);
		Assert.Contains("PartsFlg_0_1 = 1", output);      // owned: shown sold out, as the category test checks
		File.Delete(save);
	}

	[Fact]
	public void WithoutEnoughPointsThePartIsRefusedAndThePointShopOffered()
	{
		// 500 points is less than the 1000 that icon_01 of category 0 costs in the buying test, so
		// the buy is refused.
		string save = Save(("NinjaPoint", 500));
		PlayerRun.Load("ShopScene", save);
		EngineHost.RunFor(1f);
		PlayerRun.Click("Button01");
		EngineHost.RunFor(0.5f);
		PlayerRun.Click("icon_01");
		EngineHost.RunFor(0.5f);
		Assert.True(Program.Find("PointNotice").activeInHierarchy);
		// The br_go sprite on YesButton offers a way on to the point shop, and NoButton declines
		// it.
		Assert.Equal("br_go", Program.Find("YesButton").GetComponent<UISprite>().spriteName);
		PlayerRun.Click("NoButton");
		EngineHost.RunFor(0.5f);
		Assert.Equal(500, NinjaPointManager.Instance.NowPoint);
		Assert.Equal(0, SaveData.loadPartsFlg(0, 1));
		Assert.Equal(1f, Time.timeScale);
		File.Delete(save);
	}

	[Fact]
	public void OfflineThePointShopButtonShowsTheNetworkMessageAndWaitsForTheAnswer()
	{
		StringWriter output = PlayerRun.Load("ShopScene");
		// This is set after Load, because Load sets Offline back to false.
		EngineHost.Offline = true;
		try {
			EngineHost.RunFor(1f);
			PlayerRun.Click("PointShopButton");
			EngineHost.RunFor(1f);
			// the message of the system language (Japanese unless PLAYER_LANGUAGE=English) and the button of a submit dialog
			Assert.Contains("dialog: ネットワークに接続できません。\n接続を確かめてから、もう一度お試しください。 [OK]\n", output.ToString());
			// While the message waits, time is stopped and the scene stays put. Answer(true)
			// presses OK, after which the time scale is 1 again.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("ShopScene", EngineHost.CurrentScene);
			Assert.True(DialogManager.Answer(true));
			Assert.Equal(1f, Time.timeScale);
		} finally {
			EngineHost.Offline = false;
		}
	}

	[Fact]
	public void ThePointShopShowsTheFivePacksAsTheStoreGivesThemAndConfirmsTheChosenOne()
	{
		PlayerRun.Load("PointShopScene");
		EngineHost.RunFor(1f);
		// Expected labels in PackButton01..05 order; the third pack is the one confirmed below.
		string[] points = { "+1,000pt", "+3,300pt", "+6,000pt", "+13,000pt", "+35,000pt" };
		string[] prices = { "¥120", "¥360", "¥600", "¥1,200", "¥3,000" };
		for (int i = 0; i < 5; i++) {
			string pack = "UI Root/Panel/PackButton0" + (i + 1);
			Assert.Equal(points[i], Label(pack + "/point_label"));
			Assert.Equal(prices[i], Label(pack + "/price_label"));
		}
		PlayerRun.Click("PackButton03");
		EngineHost.RunFor(0.5f);
		Assert.True(Program.Find("SelectObject").activeSelf);
		Assert.Equal("忍ポイント6,000pt", Label("DescLabel"));
		Assert.Equal("¥600", Label("PriceLabel"));
		Assert.Equal("+6,000pt", Label("PackPointLabel"));
		Assert.Equal("nsh_pack03", Program.Find("ItemIcon").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheNotBoughtWindowAndLeavesThePoints()
	{
		string save = Save(("NinjaPoint", 300));
		string output = PlayerRun.Play("wait 1\nclick PackButton01\nwait 0.5\nclick YesButton\nwait 0.5\nshow NotBuyWindow\nwait 1\nshow SelectObject\nsave\nquit\n", "--save", save, "PointShopScene");
		Assert.Contains("store: point_pack_01 cancelled\nsound: se_cancel\n", output);
		Assert.Contains("NotBuyWindow active at (0.0, 0.0, 0.0)", output);
		Assert.Contains("NinjaPoint = 300", output);
		Assert.Contains("SelectObject inactive", output);
		Assert.DoesNotContain("sound: vc_cat2", output);
		File.Delete(save);
	}

	[Fact]
	public void WhenThePurchaseCannotStartTheNotBoughtWindowShows()
	{
		// With --offline no store line is printed. The window first shows at the origin and, two
		// seconds later, at y 540.
		string output = PlayerRun.Play("wait 1\nclick PackButton02\nwait 0.5\nclick YesButton\nwait 0.5\nshow NotBuyWindow\nwait 2\nshow NotBuyWindow\nquit\n", "--offline", "PointShopScene");
		// The --offline run leaves EngineHost.Offline set, so it is cleared here for later tests.
		EngineHost.Offline = false;
		Assert.DoesNotContain("store:", output);
		Assert.Contains("sound: se_cancel\nNotBuyWindow active at (0.0, 0.0, 0.0)", output);
		Assert.Contains("NotBuyWindow active at (0.0, 540.0, 0.0)", output);
	}

	[Fact]
	public void APaidPurchaseAddsThePackToThePoints()
	{
		PlayerRun.Load("PointShopScene");
		StoreStandIn.AnswerPaid = true;
		try {
			EngineHost.RunFor(1f);
			PlayerRun.Click("PackButton02");
			EngineHost.RunFor(0.5f);
			PlayerRun.Click("YesButton");
			EngineHost.RunFor(0.5f);
		} finally {
			StoreStandIn.AnswerPaid = false;
		}
		// With no save file the points start at 0, and pack 02 adds 3,300.
		Assert.Equal(3300, NinjaPointManager.Instance.NowPoint);
		Assert.Equal(3300, PlayerPrefs.GetInt("NinjaPoint"));
		Assert.False(Program.Find("SelectObject").activeSelf);
	}

	[Fact]
	public void TheMenusShopButtonOpensTheShopItsPointShopButtonOnlineThePointShopAndBackLeadsToTheShopAndOnToTheMenu()
	{
		string save = Save();
		string output = PlayerRun.Play("wait 3\nclick ShopButton\nwait 2\nclick PointShopButton\nwait 1\nclick BackButton\nwait 1.5\nclick BackButton\nwait 1.5\nquit\n", "--save", save, "MenuScene");
		Assert.DoesNotContain("error", output);
		Assert.DoesNotContain("dialog:", output);              // online: no network message
		Assert.Contains("scene: PointShopScene\nsound: bgm_daruma\n", output);
		// The scene lines must follow the taps in order: menu, shop, point shop, then back twice.
		string[] scenes = output.Split('\n').Where(l => l.StartsWith("scene: ")).ToArray();
		Assert.Equal(new[] { "scene: MenuScene", "scene: ShopScene", "scene: PointShopScene", "scene: ShopScene", "scene: MenuScene" }, scenes);
		File.Delete(save);
	}
}
