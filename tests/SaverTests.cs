/*
 * Round-trips a room record through Saver and checks that each nested value comes back, including
 * props, zombie groups with their own zombie lists, and survivors. It then checks that saving null
 * under the same key makes a later load return null, and that a key never written also loads as
 * null. The game is reset and the saver initialized before the first Save call.
 */
using System.Collections.Generic;
using SaveGameFree;
using UnityEngine;
using Xunit;

public class SaverTests : GameTest
{
    [Fact]
    public void RoomRecordComesBackWholeAndANullSaveLeavesNone()
    {
        Game.Reset();
        Saver.InitializeDefault();
        // The record nests a prop, a zombie group holding its own zombie list, and a survivor, so
        // one round trip covers each nested list type.
        Save_RoomAttribute room = new Save_RoomAttribute
        {
            Id = "Door_Shop_AB1",
            _BuildTag = BuildTag.Shop,
            RoomIndex = 2,
            PropList = new List<Save_PropAttribute>
            {
                new Save_PropAttribute { PropType = PropType.Ammo, Index = 1, Postion = new Vector3(1, 2, 0), Roation = Quaternion.Euler(0, 0, 90) },
            },
            ZombieGroup = new List<Save_ZombieGroup>
            {
                new Save_ZombieGroup
                {
                    ZombiePostion = new Vector3(3, 4, 0),
                    ZombieList = new List<Save_ZombieAttribute>
                    {
                        new Save_ZombieAttribute { Gender = Gender.Female, Profession = Profession.Cook, Health = 7, EliteIndex = 1, Postion = new Vector3(5, 6, 0) },
                    },
                },
            },
            SurviorList = new List<Save_SurvivorAttribute> { new Save_SurvivorAttribute { Profession = Profession.Strong, Postion = new Vector3(-1, 0, 0) } },
        };
        // The record's own Id is used as the storage key, so the load below must use the same
        // literal.
        Saver.Save(room, room.Id);

        Save_RoomAttribute back = Saver.Load<Save_RoomAttribute>("Door_Shop_AB1");
        Assert.Equal(BuildTag.Shop, back._BuildTag);
        Assert.Equal(2, back.RoomIndex);
        Assert.Equal(PropType.Ammo, back.PropList[0].PropType);
        Assert.Equal(new Vector3(1, 2, 0), back.PropList[0].Postion);
        // Rotations are compared with Unity's == rather than Assert.Equal because == treats nearly
        // equal quaternions as equal, so float drift from the Euler conversion does not fail the
        // check.
        Assert.True(back.PropList[0].Roation == Quaternion.Euler(0, 0, 90));
        Assert.Equal(new Vector3(3, 4, 0), back.ZombieGroup[0].ZombiePostion);
        Save_ZombieAttribute zombie = back.ZombieGroup[0].ZombieList[0];
        // The zombie's five fields are packed into one tuple so a single assertion compares them
        // all.
        Assert.Equal((Gender.Female, Profession.Cook, 7, 1, new Vector3(5, 6, 0)), (zombie.Gender, zombie.Profession, zombie.Health, zombie.EliteIndex, zombie.Postion));
        Assert.Equal(Profession.Strong, back.SurviorList[0].Profession);

        // Saving null over a key that holds a room must leave nothing loadable there, not the
        // earlier room.
        Saver.Save(null, "Door_Shop_AB1");
        Assert.Null(Saver.Load<Save_RoomAttribute>("Door_Shop_AB1"));
        // A key that was never saved also loads as null, here requested as a different record
        // type.
        Assert.Null(Saver.Load<Save_GameControl>("never saved"));
    }
}
