/*
 * Checks the binary save file through BetweenScenes directly. All three slots live in one file in
 * saveDir, saving or deleting one slot keeps the others, the starting language is read without
 * choosing a slot, and a file holding another serialized type is refused.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveFileTests : MenuTest
{
    [Fact]
    public void ThreeSlotsShareOneFileAndEachSaveKeepsTheOthers()
    {
        PlayAndSave(0, "Ana", gold: 5);
        PlayAndSave(2, "Cid", language: 0, gold: 9);
        BetweenScenes bS = PlayAndSave(1, "Bob", gold: 7);
        Assert.Equal(new[] { "rPairsGame.dat" }, Array.ConvertAll(Directory.GetFiles(saveDir), Path.GetFileName));
        Assert.Equal(("Ana\u200B", 5, 1), (bS.Load(0).playerName, bS.Load(0).gold, bS.Load(0).language));
        Assert.Equal(("Bob\u200B", 7, 1), (bS.Load(1).playerName, bS.Load(1).gold, bS.Load(1).language));
        Assert.Equal(("Cid\u200B", 9, 0), (bS.Load(2).playerName, bS.Load(2).gold, bS.Load(2).language));
        // Here the starting language is 1, Bob's, the last save made, and it stays 1 after his
        // slot is deleted.
        Assert.Equal(1, bS.LoadInitialLanguage());

        bS.DeleteSlot(1);
        Assert.False(bS.Load(1).noNewGame);
        Assert.Equal("Cid\u200B", bS.Load(2).playerName);
        Assert.Equal(1, bS.LoadInitialLanguage());
    }

    [Fact]
    public void WithoutAFileLoadGivesAnEmptySlotAndNoLanguage()
    {
        BetweenScenes bS = OpenMenu().bS;
        SaveSlot slot = bS.Load(1);
        Assert.False(slot.noNewGame);
        // An empty slot still carries a gear array of two zeros.
        Assert.Equal(new[] { 0, 0 }, slot.gear);
        // With no file the starting language is -1, which lets the menu fall back to the system
        // language.
        Assert.Equal(-1, bS.LoadInitialLanguage());
        bS.DeleteSlot(0);
        Assert.False(File.Exists(SaveFile));
    }

    [Serializable]
    public class Foreign { public int value = 1; }

    [Fact]
    public void AFileHoldingAForeignTypeIsRefused()
    {
        BetweenScenes bS = OpenMenu().bS;
        // The file is replaced by another serializable type written with the same formatter, so
        // Load throws instead of returning a slot.
        using (FileStream file = File.Create(SaveFile)) new BinaryFormatter().Serialize(file, new Foreign());
        Assert.Throws<SerializationException>(() => bS.Load(0));
    }
}
