/*
 * Covers the inventory: picking items up from givers, showing descriptions, combining two slots,
 * carrying items across a scene change, and using items on world targets. BroomRoom builds the
 * shared room: it registers the broom as a detachable item definition and places a Coop with a
 * disabled OpenDoor and a hidden opened version. Slots are clicked and dragged in HUD camera
 * coordinates, while targets are reached in world coordinates through room.camera. Results are
 * read from slot contents, the text box and the per-item PlayerPrefs flags.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InventoryTests
{
    public InventoryTests() { EngineHost.Reset(); }

    static InventoryItem Broom()
    {
        // The broom is usable only at Coop and is destroyed on use, so its slot empties after it
        // is used.
        return new InventoryItem { itemID = 3, itemName = "vassoura", spriteName = "vassoura", usableAt = "Coop", sayAfterItemUsed = "Limpinho!", destroyOnUse = true };
    }

    static Room BroomRoom()
    {
        var room = new Room();
        // Listing the broom as a detachable definition lets combining and scene loads produce it
        // by its name.
        room.inventory.dettachbleItems.Add(Broom());
        var coop = Stage.Make("Coop", 100, -100);
        coop.Box(60, 60);
        var opened = Stage.Make("OpenedCoop", 100, -100);
        opened.With<MeshRenderer>(r => r.enabled = false);
        // The door component starts disabled; it is enabled and run through the item use, which
        // sets the door's pref and removes Coop.
        coop.With<OpenDoor>(d => { d.doorName = "galinheiro"; d.openedDoor = opened; d.enabled = false; });
        return room;
    }

    // Pick two items, combine them, keep the result across a scene change, use it on its target.
    [Fact]
    public void ItemsArePickedCombinedKeptAcrossScenesAndUsed()
    {
        Room room = null;
        // Yard is registered so that the later LoadScene can build it; the callback reassigns
        // room.
        EngineHost.RegisterScene("Yard", () => room = BroomRoom());
        EngineHost.BuildScene("Barn", () =>
        {
            room = BroomRoom();
            // Stick and straw name each other through combinesWithID and both give the broom; the
            // stick's sayAfterItemUsed is the line shown after combining.
            room.Giver("Stick", 60, new InventoryItem { itemID = 1, itemName = "cabo", spriteName = "cabo", itemDescription = "Um cabo.", isUsedForCombination = true, combinesWithID = 2, itemToGive = "vassoura", sayAfterItemUsed = "Montei!" }, "Um cabo!");
            room.Giver("Straw", -60, new InventoryItem { itemID = 2, itemName = "palha", spriteName = "palha", isUsedForCombination = true, combinesWithID = 1, itemToGive = "vassoura" }, "Palha!");
        });
        room.Open();

        // The player first walks to the giver, ending within 40 units of (60, -100), before the
        // item lands in slot 0.
        Stage.Click(60, -100);
        Stage.RunUntil(() => room.Held(0) == "cabo");
        Assert.True(Vector3.Distance(room.player.transform.position, new Vector3(60, -100, 0)) < 40);
        Assert.Equal("cabo", room.slots[0].GetComponent<tk2dSprite>().spriteName);
        EngineHost.RunSeconds(1f);
        Stage.Click(-60, -100);
        Stage.RunUntil(() => room.Held(1) == "palha");
        EngineHost.RunSeconds(1f);

        // Clicking a slot in HUD camera coordinates shows the item's description.
        Stage.Click(room.SlotPosition(0).x, room.SlotPosition(0).y, room.hudCamera);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("Um cabo.", room.text.textField.text);

        // Dragging slot 0 onto slot 1 combines them: the broom fills slot 0, slot 1 empties, and
        // the stick's pref flag becomes 1.
        Stage.Drag(room.SlotPosition(0), room.hudCamera, room.SlotPosition(1), room.hudCamera);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("Montei!", room.text.textField.text);
        Assert.Equal("vassoura", room.Held(0));
        Assert.Equal("", room.Held(1));
        Assert.Equal(1, PlayerPrefs.GetInt("cabo"));

        SceneTransition.instance.LoadScene("Yard");
        Stage.RunUntil(() => Application.loadedLevelName == "Yard");
        room.Open();
        // The broom survives the scene change into the rebuilt Yard room.
        Assert.Equal("vassoura", room.Held(0));

        // Dropping the broom on Coop's world position uses it at once; the door pref, the removal
        // of Coop and the line follow half a second later.
        Stage.Drag(room.SlotPosition(0), room.hudCamera, new Vector3(100, -100, 0), room.camera);
        Assert.Equal("", room.Held(0));
        Assert.Equal(1, PlayerPrefs.GetInt("vassoura"));
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("galinheiro"));
        Assert.Null(GameObject.Find("Coop"));
        Assert.Equal("Limpinho!", room.text.textField.text);
        Stage.NoErrors();
    }

    [Fact]
    public void DroppedItemAnswersWhenTooFarInTheWrongOutfitOrOutOfOrder()
    {
        Room room = null;
        EngineHost.BuildScene("Yard", () => room = BroomRoom());
        room.Open();
        var key = new InventoryItem { itemName = "chave", spriteName = "chave", usableAt = "Coop" };
        room.inventory.AddItem(key);
        var coop = GameObject.Find("Coop");
        // Moving Coop to x 400 puts it beyond the distance at which an item can be used.
        coop.transform.position = new Vector3(400, -100, 0);
        EngineHost.Frame();

        Stage.Drag(room.SlotPosition(0), room.hudCamera, new Vector3(400, -100, 0), room.camera);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("Estou muito longe pra poder fazer isso.", room.text.textField.text);

        coop.transform.position = new Vector3(100, -100, 0);
        // No gaby_suit pref is set in this test, so the outfit requirement refuses the key.
        key.requiresOutfit = true;
        key.outfitName = "GreenDress";
        Stage.Drag(room.SlotPosition(0), room.hudCamera, new Vector3(100, -100, 0), room.camera);
        EngineHost.RunSeconds(1f);
        Assert.Equal("Preciso me vestir primeiro.", room.text.textField.text);

        key.requiresOutfit = false;
        // The required prior item has not been used, so the refusal line shows and the
        // HasUsedWrongItem flag for this item name is set to 1.
        key.requiresPriorItemUsage = true;
        key.requiredItemName = "balde";
        key.textForWrongItemOrder = "Primeiro o balde.";
        Stage.Drag(room.SlotPosition(0), room.hudCamera, new Vector3(100, -100, 0), room.camera);
        EngineHost.RunSeconds(1f);
        Assert.Equal("Primeiro o balde.", room.text.textField.text);
        Assert.Equal(1, PlayerPrefs.GetInt("HasUsedWrongItemchave"));

        Assert.Equal("chave", room.Held(0));
        // After the three refusals the key is still held, slot 0's position is unchanged, and the
        // door is still disabled.
        Assert.Equal(room.SlotPosition(0), new Vector3(10000, -300, 0));
        Assert.True(coop.GetComponent<OpenDoor>() && !coop.GetComponent<OpenDoor>().enabled);
        Stage.NoErrors();
    }

    [Fact]
    public void DetachableItemGivesItsPartAndCleanPrefsEmptiesTheSave()
    {
        Room room = null;
        EngineHost.BuildScene("Yard", () =>
        {
            room = new Room();
            room.inventory.dettachbleItems.Add(new InventoryItem { itemName = "lamparina", spriteName = "lamparina" });
            Stage.Make("Debug").With<CleanPrefs>();
        });
        room.Open();
        // Clicking a detachable item replaces it with the item named in itemToGive.
        room.inventory.AddItem(new InventoryItem { itemName = "lampiao", spriteName = "lampiao", dettachbleItem = true, itemToGive = "lamparina" });
        EngineHost.Frame();
        Stage.Click(room.SlotPosition(0).x, room.SlotPosition(0).y, room.hudCamera);
        EngineHost.Frame();
        Assert.Equal("lamparina", room.Held(0));
        // SaveData writes the inventory into the GameSateData pref as a string that contains the
        // item names.
        GameSateData.instance.SaveData();
        Assert.Contains("lamparina", PlayerPrefs.GetString("GameSateData"));

        // With CleanPrefs present, a press and release near the top-left of the screen empties the
        // slot and the save; two frames follow the release.
        EngineHost.MoveMouse(50, Screen.height - 35);
        EngineHost.PressMouse();
        EngineHost.Frame();
        EngineHost.ReleaseMouse();
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal("", room.Held(0));
        Assert.DoesNotContain("lamparina", PlayerPrefs.GetString("GameSateData"));
        Assert.False(PlayerPrefs.HasKey("lampiao"));

        room.inventory.AddItem(new InventoryItem { itemName = "chapinha", spriteName = "chapinha" });
        GameSateData.instance.SaveData();
        EngineHost.RegisterScene("Event0-Introduction1", () => room = new Room());
        // StartAndResetGame loads the registered intro scene, whose new room opens with an empty
        // slot.
        Stage.Make("Menu").With<ButtonBehaviors>().StartAndResetGame();
        EngineHost.Frame();
        room.Open();
        Assert.Equal("", room.Held(0));
    }
}
