using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    // The shop scene (its item loaded with its fields set before Awake, as a scene is), a click on the item, then on "buy".
    [Theory]
    [InlineData(false, "", true, false, 0)]      // the stand-in as it is: the buy completes nothing
    [InlineData(true, "", false, true, 1)]       // a test-marked purchase: the store's answer records it
    [InlineData(false, "pack", false, false, 0)] // locked by an unbought pack: no buy button
    public void BuyingAnItem(bool markPurchased, string unlockCondition, bool buyShown, bool soldShown, int saved)
    {
        PlayerPrefs.SetInt("IAB_Local_orca", 1); // a stale local record the store's answer overrides
        var iab = Make<InAppbilling>();
        var explain = new GameObject("Explain");
        var item = (ShopItem)Object.Instantiate(Engine.Prefab("Item", go =>
        {
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            var i = go.AddComponent<ShopItem>();
            (i.IAB, i.product_id, i.unlockCondition, i.nameTextures, i.displayObject) = (iab, "orca", unlockCondition, new Texture2D[1], explain);
        }).GetComponent<ShopItem>());
        var shop = Make("Shop", typeof(Camera), typeof(TouchPadMenuShop)).GetComponent<TouchPadMenuShop>();
        shop.transform.position = new Vector3(0, -1, -10);
        shop.shopItems = new[] { item };
        shop.priorityButtons = new GUITexture[0];
        (shop.upButton, shop.downButton) = (Button(new GameObject("Up"), 0.9f, 0.9f), Button(new GameObject("Down"), 0.9f, 0.1f));
        (shop.buyButton, shop.soldDisplay) = (Button(new GameObject("Buy"), 0.5f, 0.2f), Button(new GameObject("Sold"), 0.5f, 0.2f));
        shop.defaultShopExplain = new GameObject("Shop Explain");
        Engine.Step();
        if (markPurchased) iab.MarkPurchasedForTest("orca");

        Input.Click(shop.camera.WorldToScreenPoint(item.transform.position));
        Engine.Step();
        Assert.True(item.displayObject.active);
        Assert.False(shop.defaultShopExplain.active);
        Input.Click(new Vector3(320, 0.2f * 960 + 0.6f * 960, 0)); // the buy button is tested 60% of the height lower
        Engine.Step();

        Assert.Equal(buyShown, shop.buyButton.gameObject.active);
        Assert.Equal(soldShown, shop.soldDisplay.gameObject.active);
        Assert.Equal(saved, PlayerPrefs.GetInt("IAB_Local_orca"));
    }
}
