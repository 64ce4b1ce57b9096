/*
 * Builds, once per process, a fixed in-memory table of map rooms as MapNode objects, filled
 * entirely by object and collection initializers inside a static constructor. Each entry places a
 * rectangle with xPos, yPos, width and height, sets an icon offset, names its region through
 * parentName, and switches on any of the bathroom, locker, trenchcoat and blacksmith flags. Rooms
 * with keyed doors carry a list of MapNode.Locks, each holding a key type string, a spot and the
 * name of the room behind it. Entries refer to each other only by matching name strings, never by
 * object reference. Other code reads the shared static list; nothing here looks up, sorts or
 * checks it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Microsoft.Xna.Framework;


namespace CynoNix
{
    /// <summary>
    /// Holds no instance state and cannot be instantiated, so the static field below is the only
    /// way in. The first access to that field triggers the static constructor, so the table is
    /// always fully built before any reader gets it.
    /// </summary>
    public static class MapNodeJSON
    {
        /// <summary>
        /// Shared by every caller. The field is public and not readonly, and the list is a plain
        /// List, so any code can add, remove or reorder entries or replace the whole list, and
        /// every later reader sees that change. Entries keep the order of the initializer below,
        /// grouped by parentName but not sorted by name or position. Lock destinations point at
        /// rooms only through matching strings, so the list itself stores no links between entries.
        /// </summary>
        public static List<MapNode> allMapNodes;

        /// <summary>
        /// The runtime runs this once, before the first access to allMapNodes, and guards it so
        /// that several threads reading the field for the first time still get one fully built
        /// list. If it threw, the type would become unusable and every later access would raise
        /// TypeInitializationException, so anything added here that can fail would take the whole
        /// table down with it.
        /// </summary>
        static MapNodeJSON()
        {
            // The collection initializer builds the whole list in a temporary and assigns the
            // field only at the end, so no reader can see a half-filled list through it. Each new
            // MapNode() { ... } runs its object initializer and then Add, so entries land in
            // source order. Fields that an entry leaves out keep MapNode's own defaults; most
            // entries set none of the flags, and locks appears only where a room has keyed doors.
            // The order of assignments inside one initializer has no effect. Rooms in different
            // regions reuse overlapping numbers, for example Intro to Science at 0,258 and North
            // Hall at 164,425.
            allMapNodes = new List<MapNode>()
            {
                new MapNode()
                {
                    // Taking xPos and yPos as the top-left corner, which is how the lock spots
                    // below line up with their rooms, this rectangle spans x 926..1120 (926 + 194)
                    // and y 869..1305 (869 + 436). It is tall because its height of 436 is more
                    // than three times the 120 to 122 used by most of this region's rooms; Gym
                    // Lobby has the same 194 by 436 size. The icon offset 78,66 is a separate pair
                    // of numbers that fits inside that width and height.
                    name = "Main Lobby",
                    xPos = 926,
                    yPos = 869,
                    iconPosX = 78,
                    iconPosY = 66,
                    width = 194,
                    height = 436,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "The Quad",
                    xPos = 662,
                    yPos = 1019,
                    iconPosX = 47,
                    iconPosY = 25,
                    width = 194,
                    height = 120,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "The Far Side",
                    xPos = 315,
                    yPos = 986,
                    iconPosX = 26,
                    iconPosY = 26,
                    width = 271,
                    height = 120,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "South Hall",
                    xPos = 71,
                    yPos = 1221,
                    iconPosX = 97,
                    iconPosY = 32,
                    width = 650,
                    height = 122,
                    locker =  true,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "Dwarves & Druids Club",
                    xPos = 120,
                    yPos = 1414,
                    iconPosX = 26,
                    iconPosY = 40,
                    width = 194,
                    height = 120,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "Ghost Hallway",
                    xPos = 1062,
                    yPos = 127,
                    iconPosX = 271,
                    iconPosY = 115,
                    width = 645,
                    height = 121,
                    parentName = "Water Falls High School",
                    bathroom = true,
                    locker = true
                },
				 new MapNode()
                {
                    name = "Realm of the Beta Boss",
                    xPos = 113,
                    yPos = 1569,
                    iconPosX = 26,
                    iconPosY = 85,
                    width = 194,
                    height = 120,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "Gym Lobby",
                    xPos = 29,
                    yPos = 587,
                    iconPosX = 25,
                    iconPosY = 100,
                    width = 194,
                    height = 436,
                    bathroom = true,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "Janitor's Closet",
                    xPos = 659,
                    yPos = 694,
                    iconPosX = 26,
                    iconPosY = 25,
                    width = 287,
                    height = 120,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "North Hall",
                    xPos = 164,
                    yPos = 425,
                    iconPosX = 130,
                    iconPosY = 93,
                    width = 650,
                    height = 122,
                    parentName = "Water Falls High School",
                    bathroom = true,
                    locker = true,
                    locks = new List<MapNode.Locks>() 
                    {
                        new MapNode.Locks()
                        {
                            // North Hall spans x 164..814 and y 425..547, so the spot 387,448
                            // falls inside it, 23 below its top edge. The destination, Intro to
                            // Science, has parentName Science rather than this region, so its xPos
                            // 0 and yPos 258 belong to that region's numbers and are not
                            // comparable with this spot. This is the only lock in the table whose
                            // destination lies in a different region. type is a free string: the
                            // table uses Gold, Silver, Bronze and Ghost, each with a capital first
                            // letter, and any other spelling is simply a different string.
                            type="Gold",
                            x=387,
                            y=448,
                            destinationMapName="Intro to Science"
                        }
                    }
                },
                
                new MapNode()
                {
                    name = "East Hall",
                    xPos = 1013,
                    yPos = 509,
                    iconPosX = 37,
                    iconPosY = 118,
                    width = 194,
                    height = 190,
                    parentName = "Water Falls High School",
                    locks = new List<MapNode.Locks>() 
                    {
                        new MapNode.Locks()
                        {
                            // East Hall spans x 1013..1207 and y 509..699, and Janitor's Closet
                            // spans x 659..946 and y 694..814. The spot's x of 982 lies in the
                            // 67-wide gap between the closet's right edge at 946 and the hall's
                            // left edge at 1013, and its y of 732 is inside the closet's height,
                            // so the lock sits between the two rooms. Most locks below follow this
                            // pattern of falling in the gap between the owning room and its
                            // destination, which makes a quick check after either room is moved or
                            // resized.
                            type="Gold",
                            x=982,
                            y=732,
                            destinationMapName="Janitor's Closet"
                        }
                    }
                },
                new MapNode()
                {
                    name = "Kitchen",
                    xPos = 1278,
                    yPos = 625,
                    width = 194,
                    height = 120,
                    iconPosX = 39,
                    iconPosY = 27,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "Upstairs",
                    xPos = 253,
                    yPos = 168,
                    iconPosX = 40,
                    iconPosY = 48,
                    width = 650,
                    height = 122,
                    parentName = "Water Falls High School",
                    locker = true,
                    bathroom = true,
                    trenchcoat = true
                },
                new MapNode()
                {
                    name = "Paranormal Club",
                    xPos = 605,
                    yPos = 0,
                    iconPosX = 26,
                    iconPosY = 26,
                    width = 243,
                    height = 120,
                    parentName = "Water Falls High School"
                },
                new MapNode()
                {
                    name = "Princess' Room",
                    xPos = 392,
                    yPos = 30,
                    iconPosX = 826,
                    iconPosY = 179,
                    width = 330,
                    height = 125,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Upper Vents IV",
                    xPos = 1358,
                    yPos = 897,
                    iconPosX = 38,
                    iconPosY = 13,
                    width = 321,
                    height = 141,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Furnace Room",
                    xPos = 1380,
                    yPos = 632,
                    iconPosX = 13,
                    iconPosY = 43,
                    width = 233,
                    height = 143,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Upper Vents VI",
                    xPos = 1174,
                    yPos = 389,
                    iconPosX = 48,
                    iconPosY = 60,
                    width = 322,
                    height = 140,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Upper Vents V",
                    xPos = 787,
                    yPos = 434,
                    iconPosX = 13,
                    iconPosY = 13,
                    width = 322,
                    height = 140,
                    parentName = "The Vents",
                    trenchcoat = true
                },
                new MapNode()
                {
                    name = "Upper Vents II",
                    xPos = 759,
                    yPos = 630,
                    iconPosX = 43,
                    iconPosY = 43,
                    width = 202,
                    height = 280,
                    parentName = "The Vents",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Upper Vents II spans y 630..910 and Upper Vents V spans y 434..574,
                            // so y 596 lands in the gap between V's bottom edge and II's top edge.
                            // x 874 is inside both x ranges, 759..961 and 787..1109. Moving either
                            // room vertically by a few dozen units takes the spot out of that gap.
                            // Bronze appears only here and at Bridge of Armanhand.
                            type = "Bronze",
                            x = 874,
                            y = 596,
                            destinationMapName = "Upper Vents V"
                        }
                    }
                },
                new MapNode()
                {
                    name = "Coal Shaft",
                    xPos = 1069,
                    yPos = 741,
                    iconPosX = 13,
                    iconPosY = 13,
                    width = 234,
                    height = 130,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Upper Vents III",
                    xPos = 790,
                    yPos = 954,
                    iconPosX = 11,
                    iconPosY = 82,
                    width = 513,
                    height = 141,
                    parentName = "The Vents",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Upper Vents III spans x 790..1303 and y 954..1095, and Coal Shaft
                            // spans x 1069..1303 and y 741..871. The spot 1105,962 lies inside
                            // III, 8 below its top edge, with x inside the shaft's range, so it
                            // sits on III's upper border rather than in the gap. bathroom is
                            // assigned after the locks list, which works because assignments in an
                            // initializer do not depend on each other.
                            type = "Silver",
                            x = 1105,
                            y = 962,
                            destinationMapName = "Coal Shaft"
                        }
                    },
                   bathroom = true

                },
                new MapNode()
                {
                    name = "Upper Vents I",
                    xPos = 193,
                    yPos = 469,
                    iconPosX = 17,
                    iconPosY = 206,
                    width = 509,
                    height = 140,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Side Vents I",
                    xPos = 17,
                    yPos = 405,
                    iconPosX = 13,
                    iconPosY = 43,
                    width = 318,
                    height = 138,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Side Vents II",
                    xPos = 17,
                    yPos = 211,
                    iconPosX = 13,
                    iconPosY = 13,
                    width = 318,
                    height = 138,
                    parentName = "The Vents"
                },
                new MapNode()
                {
                    name = "Intro to Science",
                    xPos = 0,
                    yPos = 258,
                    iconPosX = 24,
                    iconPosY = 81,
                    width = 277,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Science 101",
                    xPos = 331,
                    yPos = 254,
                    iconPosX = 33,
                    iconPosY = 23,
                    width = 277,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Science 102",
                    xPos = 669,
                    yPos = 258,
                    iconPosX = 33,
                    iconPosY = 23,
                    width = 277,
                    height = 113,
                    parentName = "Science",
                    bathroom = true
                },
                new MapNode()
                {
                    name = "Science 103",
                    xPos = 1008,
                    yPos = 258,
                    iconPosX = 33,
                    iconPosY = 23,
                    width = 277,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Science 104",
                    xPos = 561,
                    yPos = 200,
                    iconPosX = 820,
                    iconPosY = 85,
                    width = 277,
                    height = 113,
                    parentName = "Science",
                    bathroom = true
                },
                new MapNode()
                {
                    name = "Science 105",
                    xPos = 1684,
                    yPos = 258,
                    iconPosX = 34,
                    iconPosY = 24,
                    width = 277,
                    height = 113,
                    parentName = "Science",
                    trenchcoat = true
                },
                new MapNode()
                {
                    name = "Center of the Universe",
                    xPos = 1356,
                    yPos = 1236,
                    iconPosX = 23,
                    iconPosY = 24,
                    width = 277,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Fringe Science 103",
                    xPos = 1356,
                    yPos = 1064,
                    iconPosX = 23,
                    iconPosY = 24,
                    width = 277,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Fringe Science 101",
                    xPos = 1241,
                    yPos = 726,
                    iconPosX = 134,
                    iconPosY = 198,
                    width = 277,
                    height = 113,
                    parentName = "Science",
                    trenchcoat = true
                },
                new MapNode()
                {
                    name = "Terry's Toys",
                    xPos = 1009,
                    yPos = 1409,
                    iconPosX = 18,
                    iconPosY = 28,
                    width = 277,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Biology 102",
                    xPos = 1009,
                    yPos = 1062,
                    iconPosX = 18,
                    iconPosY = 203,
                    width = 277,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Biology Treasure Room",
                    xPos = 1156,
                    yPos = 1062,
                    iconPosX = 0,
                    iconPosY = 52,
                    width = 103,
                    height = 74,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Biology 101",
                    xPos = 1009,
                    yPos = 727,
                    iconPosX = 23,
                    iconPosY = 196,
                    width = 280,
                    height = 118,
                    parentName = "Science",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Biology 101 spans y 727..845, and Biology Treasure Room is a small
                            // 103 by 74 box spanning x 1156..1259 and y 1062..1136. The spot's x
                            // of 1196 is inside the treasure room's range, and its y of 1014 lies
                            // between 845 and 1062, 48 above the treasure room's top edge, so the
                            // door is above the treasure room. This region's three treasure rooms
                            // are much smaller than the usual 277 or 280 by 113 to 118 rooms.
                            type = "Silver",
                            x = 1196,
                            y = 1014,
                            destinationMapName = "Biology Treasure Room"
                        }
                    }
                },
                new MapNode()
                {
                    name = "Probability Simulation Lab",
                    xPos = 671,
                    yPos = 1229,
                    iconPosX = 18,
                    iconPosY = 33,
                    width = 280,
                    height = 118,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Comp Sci Treasure Room",
                    xPos = 496,
                    yPos = 1067,
                    iconPosX = 0,
                    iconPosY = 62,
                    width = 109,
                    height = 66,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Computer Science 103",
                    xPos = 660,
                    yPos = 1063,
                    iconPosX = 33,
                    iconPosY = 28,
                    width = 280,
                    height = 118,
                    parentName = "Science",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Computer Science 103 spans x 660..940 and y 1063..1181, and Comp Sci
                            // Treasure Room spans x 496..605 and y 1067..1133. The spot's x of 638
                            // falls in the 55-wide gap between 605 and 660, and its y of 1110 lies
                            // inside both rooms' heights, so the door is on the classroom's left
                            // side, level with the treasure room.
                            type = "Silver",
                            x = 638,
                            y = 1110,
                            destinationMapName = "Comp Sci Treasure Room"
                        }
                    } 
                },
                new MapNode()
                {
                    name = "Computer Science 102",
                    xPos = 672,
                    yPos = 889,
                    iconPosX = 18,
                    iconPosY = 33,
                    width = 280,
                    height = 118,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Computer Science 101",
                    xPos = 672,
                    yPos = 726,
                    iconPosX = 20,
                    iconPosY = 19,
                    width = 277,
                    height = 118,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Advanced Computer Science",
                    xPos = 675,
                    yPos = 556,
                    iconPosX = 20,
                    iconPosY = 17,
                    width = 277,
                    height = 118,
                    parentName = "Science",
                    locker = true
                },
                new MapNode()
                {
                    name = "Intermediate Science",
                    xPos = 1007,
                    yPos = 386,
                    iconPosX = 31,
                    iconPosY = 189,
                    width = 277,
                    height = 118,
                    parentName = "Science",
                    trenchcoat = true
                    
                },
                new MapNode()
                {
                    name = "Break Treasure Room",
                    xPos = 1441,
                    yPos = 410,
                    iconPosX = 0,
                    iconPosY = 62,
                    width = 107,
                    height = 64,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "The Break Room",
                    xPos = 1349,
                    yPos = 556,
                    iconPosX = 33,
                    iconPosY = 19,
                    width = 280,
                    height = 118,
                    parentName = "Science",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // The Break Room spans x 1349..1629 and y 556..674, and Break Treasure
                            // Room spans x 1441..1548 and y 410..474. The spot 1488,523 has its x
                            // inside both ranges and its y in the 82-high gap between 474 and 556,
                            // so the door is above the break room. bathroom is assigned after the
                            // locks list here as well.
                            type = "Silver",
                            x = 1488,
                            y = 523,
                            destinationMapName = "Break Treasure Room"
                        }
                    },
                    bathroom = true
                },
                new MapNode()
                {
                    name = "Axis of Science",
                    xPos = 1711,
                    yPos = 484,
                    iconPosX = 70,
                    iconPosY = 52,
                    width = 186,
                    height = 121,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Backwards Intro to Science",
                    xPos = 1598,
                    yPos = 696,
                    iconPosX = 1844,
                    iconPosY = 227,
                    width = 278,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Backwards Science 101",
                    xPos = 3065,
                    yPos = 904,
                    iconPosX = 36,
                    iconPosY = 21,
                    width = 270,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Backwards Science 102",
                    xPos = 2721,
                    yPos = 904,
                    iconPosX = 36,
                    iconPosY = 21,
                    width = 270,
                    height = 113,
                    parentName = "Science",
                    bathroom = true
                },
                new MapNode()
                {
                    name = "Backwards Science 103",
                    xPos = 2376,
                    yPos = 904,
                    iconPosX = 36,
                    iconPosY = 21,
                    width = 270,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Backwards Science 104",
                    xPos = 2032,
                    yPos = 904,
                    iconPosX = 36,
                    iconPosY = 21,
                    width = 270,
                    height = 113,
                    parentName = "Science",
                    bathroom = true
                },
                new MapNode()
                {
                    name = "Backwards Science 105",
                    xPos = 1559,
                    yPos = 696,
                    iconPosX = 161,
                    iconPosY = 229,
                    width = 270,
                    height = 113,
                    parentName = "Science"
                },
                new MapNode()
                {
                    name = "Axis of Creativity - Outskirts",
                    xPos = 2453,
                    yPos = 682,
                    iconPosX = 106,
                    iconPosY = 40,
                    width = 303,
                    height = 314,
                    parentName = "Music & Art",
                    trenchcoat=true
                },
                new MapNode()
                {
                    name = "Manager's Office",
                    xPos = 2400,
                    yPos = 1069,
                    iconPosX = 60,
                    iconPosY = 45,
                    width = 345,
                    height = 140,
                    parentName = "Music & Art",
                    locker=true
                },
                 new MapNode()
                {
                    name = "Musical Trial 666",
                    xPos = 2508,
                    yPos = 1516,
                    iconPosX = 24,
                    iconPosY = 20,
                    width = 512,
                    height = 144,
                    parentName = "Music & Art",
                    bathroom = true
                },
                new MapNode()
                {
                    name = "663 Trials Later",
                    xPos = 2491,
                    yPos = 1722,
                    iconPosX = 43,
                    iconPosY = 43,
                    width = 510,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Musical Trial Two",
                    xPos = 1913,
                    yPos = 1722,
                    iconPosX = 26,
                    iconPosY = 43,
                    width = 510,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Musical Trial One",
                    xPos = 1916,
                    yPos = 1503,
                    iconPosX = 26,
                    iconPosY = 31,
                    width = 510,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Vienna Waiting Room",
                    xPos = 2031,
                    yPos = 1288,
                    iconPosX = 26,
                    iconPosY = 31,
                    width = 282,
                    height = 145,
                    parentName = "Music & Art",
                    trenchcoat=true,
                    bathroom=true
                },
                 new MapNode()
                {
                    name = "Backstage",
                    xPos = 1993,
                    yPos = 1083,
                    iconPosX = 63,
                    iconPosY = 23,
                    width = 282,
                    height = 145,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Vienna Storage Room",
                    xPos = 1966,
                    yPos = 214,
                    iconPosX = 43,
                    iconPosY = 23,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Tenant Room 4",
                    xPos = 1689,
                    yPos = 0,
                    iconPosX = 23,
                    iconPosY = 23,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art",
                    trenchcoat = true
                },
                 new MapNode()
                {
                    name = "Mozart's Room",
                    xPos = 1370,
                    yPos = 1,
                    iconPosX = 23,
                    iconPosY = 23,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Xylophone Player's Room",
                    xPos = 1049,
                    yPos = 1,
                    iconPosX = 23,
                    iconPosY = 23,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Tenant Hallway East",
                    xPos = 945,
                    yPos = 202,
                    iconPosX = 180,
                    iconPosY = 38,
                    width = 797,
                    height = 140,
                    parentName = "Music & Art",
                    locks = new List<MapNode.Locks>() 
                    {
                        new MapNode.Locks()
                        {
                            // Tenant Hallway East spans x 945..1742 and y 202..342, and Vienna
                            // Storage Room spans x 1966..2236 and y 214..354. The spot's x of 1923
                            // lies between the hallway's right edge at 1742 and the storage room's
                            // left edge at 1966, 43 short of the latter, and its y of 272 is
                            // inside both heights. At 797 wide, the hallway is one of its region's
                            // widest entries, close to Tenant Hallway West's 795.
                            type = "Silver",
                            x = 1923,
                            y = 272,
                            destinationMapName = "Vienna Storage Room"
                        }
                    }
                },
                 new MapNode()
                {
                    name = "Locker Room",
                    xPos = 1687,
                    yPos = 457,
                    iconPosX = 23,
                    iconPosY = 23,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Tchaikovsky's Room",
                    xPos = 1368,
                    yPos = 457,
                    iconPosX = 23,
                    iconPosY = 23,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Theater Manager's Room",
                    xPos = 1046,
                    yPos = 456,
                    iconPosX = 23,
                    iconPosY = 23,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art"
                },
                new MapNode()
                {
                    name = "Beethoven's Room",
                    xPos = 1688,
                    yPos = 865,
                    iconPosX = 27,
                    iconPosY = 38,
                    width = 270,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "Tenant Hallway West",
                    xPos = 1094,
                    yPos = 656,
                    iconPosX = 33,
                    iconPosY = 33,
                    width = 795,
                    height = 138,
                    parentName = "Music & Art",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // This room holds two locks. The list can hold any number of locks,
                            // each door being its own entry. The hallway spans x 1094..1889 and y
                            // 656..794. For the Ghost lock, Beethoven's Room spans x 1688..1958
                            // and y 865..1005, and the spot 1789,830 sits in the gap between 794
                            // and 865, with x inside both ranges. For the Gold lock, Theater
                            // Manager's Room spans y 456..596, and the spot 1176,621 sits between
                            // 596 and 656, with x inside both ranges. No other lock in this table
                            // uses Ghost.
                            type="Ghost",
                            x=1789,
                            y=830,
                            destinationMapName = "Beethoven's Room"
                        },
                        new MapNode.Locks()
                        {
                            type="Gold",
                            x=1176,
                            y=621,
                            destinationMapName = "Theater Manager's Room"
                        }
                    }
                },
                 new MapNode()
                {
                    name = "Second Floor",
                    xPos = 1101,
                    yPos = 868,
                    iconPosX = 27,
                    iconPosY = 38,
                    width = 500,
                    height = 140,
                    parentName = "Music & Art"
                },
                 new MapNode()
                {
                    name = "The Stage",
                    xPos = 1401,
                    yPos = 1114,
                    iconPosX = 73,
                    iconPosY = 28,
                    width = 450,
                    height = 290,
                    parentName = "Music & Art",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // The Stage is 450 by 290 and spans x 1401..1851 and y 1114..1404,
                            // while Backstage spans x 1993..2275 and y 1083..1228. The spot's x of
                            // 1931 lies in the 142-wide gap between 1851 and 1993, and its y of
                            // 1152 is inside both heights, so the door is on the stage's right
                            // side.
                            type="Gold",
                            x=1931,
                            y=1152,
                            destinationMapName="Backstage"
                        }
                    }
                },
                 new MapNode()
                {
                    name = "Theater Entrance",
                    xPos = 1101,
                    yPos = 1100,
                    iconPosX = 27,
                    iconPosY = 28,
                    width = 200,
                    height = 278,
                    parentName = "Music & Art"
                },
                  new MapNode()
                {
                    name = "Art Gallery",
                    xPos = 612,
                    yPos = 957,
                    iconPosX = 27,
                    iconPosY = 28,
                    width = 278,
                    height = 146,
                    parentName = "Music & Art",
                    trenchcoat = true
                },
                   new MapNode()
                {
                    name = "Cubist Castle",
                    xPos = 346,
                    yPos = 1026,
                    iconPosX = 48,
                    iconPosY = 202,
                    width = 508,
                    height = 141,
                    parentName = "Music & Art"
                },
                    new MapNode()
                {
                    name = "The Grand Canal",
                    xPos = 0,
                    yPos = 1248,
                    iconPosX = 25,
                    iconPosY = 98,
                    width = 275,
                    height = 204,
                    parentName = "Music & Art"
                },
                    new MapNode()
                {
                    name = "Bridge of Armanhand",
                    xPos = 387,
                    yPos = 1460,
                    iconPosX = 84,
                    iconPosY = 26,
                    width = 278,
                    height = 196,
                    parentName = "Music & Art",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Bridge of Armanhand spans x 387..665 and y 1460..1656, and The Grand
                            // Canal spans x 0..275 and y 1248..1452. The spot 397,1477 lies inside
                            // the bridge, 10 to the right of its left edge and 17 below its top,
                            // in the corner nearest the canal rather than in the gap between the
                            // two rooms. This and the Upper Vents II lock are the only Bronze
                            // locks.
                            type="Bronze",
                            x=397,
                            y=1477,
                            destinationMapName="The Grand Canal"
                        }
                    }
                },
                    new MapNode()
                {
                    name = "Intro to Art & Music",
                    xPos = 827,
                    yPos = 1482,
                    iconPosX = 75,
                    iconPosY = 51,
                    width = 505,
                    height = 137,
                    parentName = "Music & Art",
                    bathroom = true
                },
                    new MapNode()
                {
                    name = "Vienna Streets",
                    xPos = 1167,
                    yPos = 1723,
                    iconPosX = 24,
                    iconPosY = 51,
                    width = 344,
                    height = 142,
                    parentName = "Music & Art"
                },
                    new MapNode()
                {
                    name = "The Great Pyramid",
                    xPos = 2415,
                    yPos = 0,
                    iconPosX = 52,
                    iconPosY = 120,
                    width = 295,
                    height = 121,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Intro to History",
                    xPos = 2346,
                    yPos = 815,
                    iconPosX = 43,
                    iconPosY = 22,
                    width = 388,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Medical Tent",
                    xPos = 2841,
                    yPos = 1035,
                    iconPosX = 24,
                    iconPosY = 35,
                    width = 197,
                    height = 123,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Napoleon's Tent",
                    xPos = 3090,
                    yPos = 1035,
                    iconPosX = 24,
                    iconPosY = 35,
                    width = 197,
                    height = 123,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Battlefield",
                    xPos = 2993,
                    yPos = 571,
                    iconPosX = 24,
                    iconPosY = 35,
                    width = 293,
                    height = 123,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Enemy Medical Camp",
                    xPos = 3135,
                    yPos = 377,
                    iconPosX = 102,
                    iconPosY = 25,
                    width = 293,
                    height = 123,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Mikrov's Hill",
                    xPos = 3394,
                    yPos = 571,
                    iconPosX = 25,
                    iconPosY = 36,
                    width = 293,
                    height = 123,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Trenchfoot Field",
                    xPos = 3352,
                    yPos = 783,
                    iconPosX = 40,
                    iconPosY = 57,
                    width = 293,
                    height = 123,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Napoleon's Camp",
                    xPos = 2821,
                    yPos = 765,
                    iconPosX = 43,
                    iconPosY = 34,
                    width = 446,
                    height = 200,
                    parentName = "History",
                    bathroom = true,
                    trenchcoat = true
                },
                    new MapNode()
                {
                    name = "No Man's Valley",
                    xPos = 3513,
                    yPos = 1015,
                    iconPosX = 24,
                    iconPosY = 54,
                    width = 295,
                    height = 124,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Battlefield Outskirts",
                    xPos = 3394,
                    yPos = 1243,
                    iconPosX = 24,
                    iconPosY = 54,
                    width = 295,
                    height = 124,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Stone Fort Gate",
                    xPos = 3764,
                    yPos = 1261,
                    iconPosX = 54,
                    iconPosY = 24,
                    width = 277,
                    height = 113,
                    parentName = "History",
                    bathroom = true
                },
                    new MapNode()
                {
                    name = "Stone Fort - Central",
                    xPos = 4262,
                    yPos = 1109,
                    iconPosX = 49,
                    iconPosY = 24,
                    width = 145,
                    height = 327,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Stone Fort - East",
                    xPos = 4579,
                    yPos = 1102,
                    iconPosX = 41,
                    iconPosY = 32,
                    width = 327,
                    height = 145,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Stone Fort - West",
                    xPos = 4579,
                    yPos = 1365,
                    iconPosX = 41,
                    iconPosY = 32,
                    width = 327,
                    height = 145,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Stone Fort Wasteland",
                    xPos = 4706,
                    yPos = 1646,
                    iconPosX = 24,
                    iconPosY = 44,
                    width = 169,
                    height = 176,
                    parentName = "History",
                    bathroom = true
                },
                    new MapNode()
                {
                    name = "Axis of Historical Reality",
                    xPos = 5034,
                    yPos = 1617,
                    iconPosX = 113,
                    iconPosY = 63,
                    width = 235,
                    height = 194,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "The Yurt of Khan",
                    xPos = 1952,
                    yPos = 1035,
                    iconPosX = 24,
                    iconPosY = 35,
                    width = 196,
                    height = 122,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Mongolian Camp",
                    xPos = 1790,
                    yPos = 758,
                    iconPosX = 68,
                    iconPosY = 43,
                    width = 442,
                    height = 196,
                    parentName = "History",
                    bathroom = true
                },
                    new MapNode()
                {
                    name = "The Great Wall",
                    xPos = 1294,
                    yPos = 793,
                    iconPosX = 51,
                    iconPosY = 24,
                    width = 381,
                    height = 149,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Behind the Great Wall",
                    xPos = 700,
                    yPos = 810,
                    iconPosX = 250,
                    iconPosY = 24,
                    width = 292,
                    height = 122,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Dry Desert",
                    xPos = 1905,
                    yPos = 549,
                    iconPosX = 24,
                    iconPosY = 43,
                    width = 292,
                    height = 122,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Road to Egypt",
                    xPos = 1720,
                    yPos = 335,
                    iconPosX = 139,
                    iconPosY = 43,
                    width = 292,
                    height = 122,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Egypt",
                    xPos = 1892,
                    yPos = 68,
                    iconPosX = 23,
                    iconPosY = 22,
                    width = 447,
                    height = 200,
                    parentName = "History",
                    bathroom=true
                },
                    new MapNode()
                {
                    name = "Forest Treasure Room",
                    xPos = 1809,
                    yPos = 1271,
                    iconPosX = 52,
                    iconPosY = 86,
                    width = 160,
                    height = 90,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "The Isles that Time Forgot",
                    xPos = 793,
                    yPos = 1282,
                    iconPosX = 31,
                    iconPosY = 31,
                    width = 375,
                    height = 146,
                    parentName = "History",
                    trenchcoat = true,
                    bathroom = true
                },
                    new MapNode()
                {
                    name = "Inside Bat Island",
                    xPos = 926,
                    yPos = 1514,
                    iconPosX = 25,
                    iconPosY = 53,
                    width = 254,
                    height = 151,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Forest of Trenches",
                    xPos = 1254,
                    yPos = 1247,
                    iconPosX = 53,
                    iconPosY = 43,
                    width = 445,
                    height = 190,
                    parentName = "History",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Forest of Trenches spans x 1254..1699 and y 1247..1437, and Forest
                            // Treasure Room spans x 1809..1969 and y 1271..1361. The spot's x of
                            // 1778 falls between 1699 and 1809, 31 to the left of the treasure
                            // room, and its y of 1357 is inside both heights, 4 above the treasure
                            // room's bottom edge.
                            type="Silver",
                            x=1778,
                            y=1357,
                            destinationMapName="Forest Treasure Room"
                        }
                    }
                },
                    new MapNode()
                {
                    name = "Edge of Existence",
                    xPos = 1278,
                    yPos = 1798,
                    iconPosX = 24,
                    iconPosY = 52,
                    width = 450,
                    height = 280,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "City of Ghosts",
                    xPos = 1377,
                    yPos = 1540,
                    iconPosX = 30,
                    iconPosY = 53,
                    width = 250,
                    height = 150,
                    parentName = "History",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // City of Ghosts spans x 1377..1627 and y 1540..1690, and Edge of
                            // Existence spans x 1278..1728 and y 1798..2078. The spot 1498,1756
                            // has its x inside both ranges and its y in the 108-high gap between
                            // 1690 and 1798, so the door leads down from the city.
                            type="Gold",
                            x=1498,
                            y=1756,
                            destinationMapName="Edge of Existence"
                        }
                    }
                },
                    new MapNode()
                {
                    name = "Lair of Cymbals",
                    xPos = 1717,
                    yPos = 1565,
                    iconPosX = 56,
                    iconPosY = 27,
                    width = 250,
                    height = 150,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Distant Desert",
                    xPos = 2441,
                    yPos = 354,
                    iconPosX = 43,
                    iconPosY = 28,
                    width = 300,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Tower of Hands",
                    xPos = 2876,
                    yPos = 43,
                    iconPosX = 76,
                    iconPosY = 30,
                    width = 450,
                    height = 255,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Crash Site",
                    xPos = 3468,
                    yPos = 78,
                    iconPosX = 61,
                    iconPosY = 30,
                    width = 300,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Road's End",
                    xPos = 4363,
                    yPos = 289,
                    iconPosX = 51,
                    iconPosY = 44,
                    width = 300,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Pillars Treasure Room",
                    xPos = 3887,
                    yPos = 519,
                    iconPosX = 25,
                    iconPosY = 99,
                    width = 165,
                    height = 95,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Pillars of Creation",
                    xPos = 3678,
                    yPos = 269,
                    iconPosX = 246,
                    iconPosY = 48,
                    width = 380,
                    height = 150,
                    parentName = "History",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Pillars of Creation spans x 3678..4058 and y 269..419, and Pillars
                            // Treasure Room spans x 3887..4052 and y 519..614. The spot 3967,481
                            // has its x inside both ranges and its y in the 100-high gap between
                            // 419 and 519. bathroom and trenchcoat are assigned after the locks
                            // list, and that order has no effect.
                            type="Silver",
                            x=3967,
                            y=481,
                            destinationMapName="Pillars Treasure Room"
                        }
                    },
                    bathroom=true,
                    trenchcoat=true
                },
                    new MapNode()
                {
                    name = "Oasis",
                    xPos = 3977,
                    yPos = 67,
                    iconPosX = 25,
                    iconPosY = 26,
                    width = 300,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Boss Desert 1",
                    xPos = 1489,
                    yPos = 99,
                    iconPosX = 40,
                    iconPosY = 28,
                    width = 300,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Boss Desert 2",
                    xPos = 1106,
                    yPos = 99,
                    iconPosX = 40,
                    iconPosY = 28,
                    width = 300,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Boss Desert 3",
                    xPos = 713,
                    yPos = 99,
                    iconPosX = 40,
                    iconPosY = 28,
                    width = 300,
                    height = 125,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Mostly a Battlefield",
                    xPos = 3755,
                    yPos = 1669,
                    iconPosX = 56,
                    iconPosY = 28,
                    width = 380,
                    height = 150,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Not a Battlefield Treasure Room Left",
                    xPos = 3196,
                    yPos = 1461,
                    iconPosX = 22,
                    iconPosY = 85,
                    width = 166,
                    height = 92,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Not a Battlefield Treasure Room Right",
                    xPos = 3493,
                    yPos = 1458,
                    iconPosX = 22,
                    iconPosY = 85,
                    width = 166,
                    height = 92,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "Not a Battlefield",
                    xPos = 3019,
                    yPos = 1667,
                    iconPosX = 172,
                    iconPosY = 27,
                    width = 500,
                    height = 155,
                    parentName = "History",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Both doors share the y of 1626, which lies between the treasure
                            // rooms' bottom edges at 1553 and 1550 and this room's top edge at
                            // 1667. The left treasure room spans x 3196..3362 and contains x 3269;
                            // the right one spans x 3493..3659 and contains x 3566. Not a
                            // Battlefield itself spans x 3019..3519, so the right spot lies 47
                            // past its right edge while still inside the right treasure room's
                            // range. Both locks use the same key type, so only their spots and
                            // destinationMapName tell them apart.
                            type="Silver",
                            x=3269,
                            y=1626,
                            destinationMapName="Not a Battlefield Treasure Room Left"
                        },
                        new MapNode.Locks()
                        {
                            type="Silver",
                            x=3566,
                            y=1626,
                            destinationMapName="Not a Battlefield Treasure Room Right"
                        }
                    },
                    bathroom=true
                },
                    new MapNode()
                {
                    name = "The Nothing",
                    xPos = 3344,
                    yPos = 1898,
                    iconPosX = 28,
                    iconPosY = 60,
                    width = 150,
                    height = 380,
                    parentName = "History"
                },
                    new MapNode()
                {
                    name = "History's Floor",
                    xPos = 3132,
                    yPos = 1898,
                    iconPosX = 117,
                    iconPosY = 536,
                    width = 380,
                    height = 150,
                    parentName = "History",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // The destination, Shattered Stone Fortress, is declared after this
                            // entry. That works because a lock names its target by string rather
                            // than by object, so the order of entries in the list never decides
                            // whether a destination exists. The string matches the later entry's
                            // name character for character, apostrophes and capitals included, as
                            // every destinationMapName in this table does; renaming a room means
                            // editing both strings.
                            type="Gold",
                            x=3162,
                            y=2473,
                            destinationMapName="Shattered Stone Fortress"
                        }
                    }
                },
                    new MapNode()
                {
                    name = "Shattered Stone Fortress",
                    xPos = 2699,
                    yPos = 1977,
                    iconPosX = 26,
                    iconPosY = 24,
                    width = 450,
                    height = 280,
                    parentName = "History",
                    trenchcoat = true
                },
                     new MapNode()
                {
                    name = "Haunted Bedroom",
                    xPos = 1895,
                    yPos = 269,
                    iconPosX = 54,
                    iconPosY = 29,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "The Haunted Ballroom",
                    xPos = 1689,
                    yPos = 498,
                    iconPosX = 54,
                    iconPosY = 57,
                    width = 300,
                    height = 142,
                    parentName = "Literature",
                    trenchcoat=true
                },
                     new MapNode()
                {
                    name = "Eastern Corridor",
                    xPos = 1350,
                    yPos = 268,
                    iconPosX = 193,
                    iconPosY = 28,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "The Grand Corridor",
                    xPos = 1275,
                    yPos = 497,
                    iconPosX = 57,
                    iconPosY = 59,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Abandoned Safe Room",
                    xPos = 1688,
                    yPos = 773,
                    iconPosX = 57,
                    iconPosY = 29,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Under the Mansion",
                    xPos = 1300,
                    yPos = 749,
                    iconPosX = 32,
                    iconPosY = 55,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Walk In Safe",
                    xPos = 493,
                    yPos = 281,
                    iconPosX = 30,
                    iconPosY = 30,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Unused Bedroom",
                    xPos = 88,
                    yPos = 525,
                    iconPosX = 30,
                    iconPosY = 30,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Living Area",
                    xPos = 868,
                    yPos = 526,
                    iconPosX = 52,
                    iconPosY = 30,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Scrooge's Bedroom",
                    xPos = 85,
                    yPos = 773,
                    iconPosX = 28,
                    iconPosY = 29,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Western Corridor",
                    xPos = 466,
                    yPos = 773,
                    iconPosX = 50,
                    iconPosY = 31,
                    width = 300,
                    height = 142,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Classroom in a Bottle",
                    xPos = 626,
                    yPos = 1317,
                    iconPosX = 319,
                    iconPosY = 38,
                    width = 250,
                    height = 162,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Tall Tale Terrace",
                    xPos = 791,
                    yPos = 1000,
                    iconPosX = 52,
                    iconPosY = 52,
                    width = 448,
                    height = 213,
                    parentName = "Literature",
                    trenchcoat = true
                },
                     new MapNode()
                {
                    name = "Outside the Castle",
                    xPos = 1597,
                    yPos = 1035,
                    iconPosX = 499,
                    iconPosY = 17,
                    width = 448,
                    height = 213,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Central Corridor",
                    xPos = 467,
                    yPos = 504,
                    iconPosX = 50,
                    iconPosY = 54,
                    width = 300,
                    height = 142,
                    parentName = "Literature",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Central Corridor spans x 467..767 and y 504..646. Unused Bedroom
                            // spans x 88..388 and y 525..667, so the Gold spot 447,595 lies in the
                            // 79-wide gap between 388 and 467, with y inside both heights. Walk In
                            // Safe spans x 493..793 and y 281..423, so the Silver spot 642,485
                            // lies in the gap between 423 and 504, with x inside both ranges. One
                            // room can mix key types across its doors.
                            type="Gold",
                            x=447,
                            y=595,
                            destinationMapName="Unused Bedroom"
                        },
                        new MapNode.Locks()
                        {
                            type="Silver",
                            x=642,
                            y=485,
                            destinationMapName="Walk In Safe"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Hall of the Replaced",
                    xPos = 1915,
                    yPos = 1398,
                    iconPosX = 47,
                    iconPosY = 36,
                    width = 300,
                    height = 135,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Limbo",
                    xPos = 1539,
                    yPos = 1314,
                    iconPosX = 30,
                    iconPosY = 115,
                    width = 300,
                    height = 135,
                    parentName = "Literature",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Limbo spans x 1539..1839 and y 1314..1449, and Hall of the Replaced
                            // spans x 1915..2215 and y 1398..1533. The spot's x of 1880 is in the
                            // 76-wide gap between the two rooms. Its y of 1468 is inside the
                            // hall's height but 19 below Limbo's bottom edge, because the hall
                            // sits 84 lower than Limbo.
                            type="Gold",
                            x=1880,
                            y=1468,
                            destinationMapName="Hall of the Replaced"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Greed",
                    xPos = 1410,
                    yPos = 1617,
                    iconPosX = 160,
                    iconPosY = 46,
                    width = 300,
                    height = 135,
                    parentName = "Literature",
                    trenchcoat = true
                },
                     new MapNode()
                {
                    name = "Outside Inferno Axis",
                    xPos = 1535,
                    yPos = 2072,
                    iconPosX = 76,
                    iconPosY = 60,
                    width = 211,
                    height = 175,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Axis of Literature 2",
                    xPos = 1535,
                    yPos = 2072,
                    iconPosX = 76,
                    iconPosY = 60,
                    width = 211,
                    height = 175,
                    parentName = "Literature"
                },
                     new MapNode()
                {
                    name = "Treachery",
                    xPos = 1519,
                    yPos = 1845,
                    iconPosX = 50,
                    iconPosY = 50,
                    width = 300,
                    height = 135,
                    parentName = "Literature",
                    bathroom = true
                },
                     new MapNode()
                {
                    name = "Forest of Ents",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 280,
                    iconPosY = 1050,
                    width = 454,
                    height = 218,
                    parentName = "Literature",
                    blacksmith = true,
                    bathroom = true
                },
                     new MapNode()
                {
                    name = "Ebenezer's Mansion",
                    xPos = 869,
                    yPos = 709,
                    iconPosX = 50,
                    iconPosY = 99,
                    width = 300,
                    height = 150,
                    parentName = "Literature",
                    bathroom = true
                },
                     new MapNode()
                {
                    name = "Frankenstein Treasure Room",
                    xPos = 1231,
                    yPos = 1149,
                    iconPosX = 25,
                    iconPosY = 83,
                    width = 160,
                    height = 91,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Living Quarters",
                    xPos = 600,
                    yPos = 1033,
                    iconPosX = 29,
                    iconPosY = 170,
                    width = 300,
                    height = 200,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Frankenstein's Lab",
                    xPos = 1307,
                    yPos = 379,
                    iconPosX = 379,
                    iconPosY = 61,
                    width = 235,
                    height = 289,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Frankenstein's Castle",
                    xPos = 705,
                    yPos = 72,
                    iconPosX = 282,
                    iconPosY = 849,
                    width = 450,
                    height = 200,
                    parentName = "Frankenstein",
                    bathroom = true,
                    trenchcoat = true,
                    blacksmith = true,
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // This is the only entry with three locks, and one of three entries
                            // with blacksmith set, the others being Forest of Ents and Main
                            // Chamber. The castle spans x 705..1155 and y 72..272, but its first
                            // two spots sit next to their destination rooms, not next to the
                            // castle. Frankenstein Treasure Room spans x 1231..1391 and y
                            // 1149..1240, and the Silver spot 1305,1100 is inside that x range, 49
                            // above the room's top. Living Quarters spans x 600..900 and y
                            // 1033..1233, and the Gold spot 933,1026 is 33 past its right edge and
                            // 7 above its top.
                            type="Silver",
                            x=1305,
                            y=1100,
                            destinationMapName="Frankenstein Treasure Room"
                        },
                        new MapNode.Locks()
                        {
                            type="Gold",
                            x=933,
                            y=1026,
                            destinationMapName="Living Quarters"
                        },
                        new MapNode.Locks()
                        {
                            type="Gold",
                            x=1315,
                            y=854,
                            destinationMapName="Frankenstein's Lab"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Axis of Literature",
                    xPos = 1619,
                    yPos = 0,
                    iconPosX = 79,
                    iconPosY = 49,
                    width = 205,
                    height = 187,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "The Tower",
                    xPos = 2006,
                    yPos = 389,
                    iconPosX = 80,
                    iconPosY = 58,
                    width = 334,
                    height = 438,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Room 4",
                    xPos = 2066,
                    yPos = 923,
                    iconPosX = 42,
                    iconPosY = 37,
                    width = 290,
                    height = 121,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Gauntlet End",
                    xPos = 2604,
                    yPos = 1755,
                    iconPosX = 27,
                    iconPosY = 38,
                    width = 300,
                    height = 121,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Gauntlet Map Four",
                    xPos = 2596,
                    yPos = 1567,
                    iconPosX = 38,
                    iconPosY = 28,
                    width = 300,
                    height = 121,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Gauntlet Map Three",
                    xPos = 2223,
                    yPos = 1567,
                    iconPosX = 38,
                    iconPosY = 28,
                    width = 300,
                    height = 121,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Gauntlet Map Two",
                    xPos = 1859,
                    yPos = 1557,
                    iconPosX = 28,
                    iconPosY = 38,
                    width = 300,
                    height = 121,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Gauntlet Map One",
                    xPos = 1859,
                    yPos = 1359,
                    iconPosX = 28,
                    iconPosY = 36,
                    width = 300,
                    height = 121,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Hallway Treasure Room",
                    xPos = 2226,
                    yPos = 1131,
                    iconPosX = 36,
                    iconPosY = 83,
                    width = 160,
                    height = 91,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Nondescript Hallway Two",
                    xPos = 1859,
                    yPos = 1161,
                    iconPosX = 25,
                    iconPosY = 36,
                    width = 300,
                    height = 120,
                    parentName = "Frankenstein",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Nondescript Hallway Two spans x 1859..2159 and y 1161..1281, and
                            // Hallway Treasure Room spans x 2226..2386 and y 1131..1222. The
                            // spot's x of 2186 sits in the 67-wide gap between them, and its y of
                            // 1221 is inside the hallway's height, 1 above the treasure room's
                            // bottom edge. The Hallway and Troll Hall treasure rooms share the 160
                            // by 91 size and the 36,83 icon offset.
                            type="Silver",
                            x=2186,
                            y=1221,
                            destinationMapName="Hallway Treasure Room"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Roger's Sewer",
                    xPos = 1082,
                    yPos = 1630,
                    iconPosX = 26,
                    iconPosY = 37,
                    width = 200,
                    height = 120,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Room 3",
                    xPos = 956,
                    yPos = 953,
                    iconPosX = 32,
                    iconPosY = 445,
                    width = 442,
                    height = 191,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Room 2",
                    xPos = 1470,
                    yPos = 894,
                    iconPosX = 108,
                    iconPosY = 29,
                    width = 442,
                    height = 191,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Troll Hall Treasure Room",
                    xPos = 1198,
                    yPos = 384,
                    iconPosX = 36,
                    iconPosY = 83,
                    width = 160,
                    height = 91,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Small Room Two",
                    xPos = 446,
                    yPos = 419,
                    iconPosX = 28,
                    iconPosY = 30,
                    width = 300,
                    height = 120,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Troll Hall",
                    xPos = 797,
                    yPos = 306,
                    iconPosX = 33,
                    iconPosY = 63,
                    width = 335,
                    height = 210,
                    parentName = "Frankenstein",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Troll Hall spans x 797..1132 and y 306..516, and Troll Hall Treasure
                            // Room spans x 1198..1358 and y 384..475. The spot 1152,473 is in the
                            // 66-wide gap between 1132 and 1198, with its y 2 above the treasure
                            // room's bottom edge. Room 5 holds a Silver lock whose destination is
                            // Troll Hall itself, so this room is both the owner of a lock and the
                            // destination of another.
                            type="Silver",
                            x=1152,
                            y=473,
                            destinationMapName="Troll Hall Treasure Room"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Frankenstein Skill Room",
                    xPos = 0,
                    yPos = 2201,
                    iconPosX = 27,
                    iconPosY = 40,
                    width = 300,
                    height = 120,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Small Room One",
                    xPos = 365,
                    yPos = 2012,
                    iconPosX = 37,
                    iconPosY = 27,
                    width = 300,
                    height = 120,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Nondescript Hallway One",
                    xPos = 0,
                    yPos = 1838,
                    iconPosX = 30,
                    iconPosY = 200,
                    width = 300,
                    height = 120,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "The Cellar",
                    xPos = 285,
                    yPos = 815,
                    iconPosX = 51,
                    iconPosY = 950,
                    width = 450,
                    height = 200,
                    parentName = "Frankenstein",
                    bathroom = true,
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // The destination is given only as the string Room 2. Room 2, Room 3
                            // and Room 4 are separate entries whose names differ only in the
                            // digit, so a one-character change here still names a real room in
                            // this list, just the wrong one. Room 2 has no locks of its own.
                            type="Gold",
                            x=803,
                            y=1833,
                            destinationMapName="Room 2"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "The Chapel",
                    xPos = 387,
                    yPos = 654,
                    iconPosX = 29,
                    iconPosY = 29,
                    width = 300,
                    height = 120,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Room 5",
                    xPos = 796,
                    yPos = 607,
                    iconPosX = 54,
                    iconPosY = 37,
                    width = 300,
                    height = 200,
                    parentName = "Frankenstein",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Room 5 spans x 796..1096 and y 607..807. Troll Hall spans x
                            // 797..1132 and y 306..516, so the Silver spot 973,570 falls in the
                            // gap between 516 and 607, with x inside both ranges. The Chapel spans
                            // x 387..687 and y 654..774, so the Gold spot 783,708 lies in the
                            // 109-wide gap between 687 and 796, with y inside both heights.
                            type="Silver",
                            x=973,
                            y=570,
                            destinationMapName="Troll Hall"
                        },
                        new MapNode.Locks()
                        {
                            type="Gold",
                            x=783,
                            y=708,
                            destinationMapName="The Chapel"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Igor's Quarters",
                    xPos = 956,
                    yPos = 1149,
                    iconPosX = 29,
                    iconPosY = 50,
                    width = 200,
                    height = 120,
                    parentName = "Frankenstein"
                },
                     new MapNode()
                {
                    name = "Room of Offerings",
                    xPos = 1129,
                    yPos = 1924,
                    iconPosX = 21,
                    iconPosY = 21,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid",
                    trenchcoat = true
                },
                     new MapNode()
                {
                    name = "The Scribe's Room",
                    xPos = 2181,
                    yPos = 1695,
                    iconPosX = 21,
                    iconPosY = 21,
                    width = 230,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Organ Storage Room One",
                    xPos = 740,
                    yPos = 2152,
                    iconPosX = 22,
                    iconPosY = 24,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Chamber 44",
                    xPos = 1106,
                    yPos = 2132,
                    iconPosX = 42,
                    iconPosY = 44,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Hall of Trials",
                    xPos = 2109,
                    yPos = 2152,
                    iconPosX = 168,
                    iconPosY = 24,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Burial Chamber",
                    xPos = 1508,
                    yPos = 2267,
                    iconPosX = 22,
                    iconPosY = 143,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Count Roger's Lair",
                    xPos = 1887,
                    yPos = 2385,
                    iconPosX = 22,
                    iconPosY = 21,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Prison Chamber",
                    xPos = 1454,
                    yPos = 2592,
                    iconPosX = 71,
                    iconPosY = 40,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Torture Chamber",
                    xPos = 1506,
                    yPos = 2814,
                    iconPosX = 24,
                    iconPosY = 40,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Organ Storage Room Two",
                    xPos = 1507,
                    yPos = 3035,
                    iconPosX = 24,
                    iconPosY = 37,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Servant's Tunnel",
                    xPos = 1871,
                    yPos = 2592,
                    iconPosX = 35,
                    iconPosY = 37,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Tunnel of Certain Death",
                    xPos = 2248,
                    yPos = 2609,
                    iconPosX = 38,
                    iconPosY = 22,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Chamber of Corruption",
                    xPos = 2626,
                    yPos = 2591,
                    iconPosX = 41,
                    iconPosY = 40,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Butterfly Chamber",
                    xPos = 3009,
                    yPos = 2609,
                    iconPosX = 41,
                    iconPosY = 22,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Organ Storage Room Three",
                    xPos = 3396,
                    yPos = 2609,
                    iconPosX = 44,
                    iconPosY = 24,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "The Summoning Crypt",
                    xPos = 2623,
                    yPos = 2131,
                    iconPosX = 43,
                    iconPosY = 44,
                    width = 300,
                    height = 375,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Hall of the Undead",
                    xPos = 3978,
                    yPos = 2384,
                    iconPosX = 43,
                    iconPosY = 24,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "The Moaning Hallway",
                    xPos = 3612,
                    yPos = 2361,
                    iconPosX = 22,
                    iconPosY = 44,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Resting Chamber",
                    xPos = 3010,
                    yPos = 2153,
                    iconPosX = 45,
                    iconPosY = 24,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Resting Chamber spans x 3010..3310 and y 2153..2293. The Summoning
                            // Crypt is 375 tall and spans x 2623..2923 and y 2131..2506. The
                            // spot's x of 2993 is in the 87-wide gap between 2923 and 3010, and
                            // its y of 2208 is inside both heights. bathroom is assigned after the
                            // locks list.
                            type="Gold",
                            x=2993,
                            y=2208,
                            destinationMapName="The Summoning Crypt"
                        }
                    },
                    bathroom = true
                },
                     new MapNode()
                {
                    name = "Small Treasure Room",
                    xPos = 4170,
                    yPos = 2153,
                    iconPosX = 44,
                    iconPosY = 24,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Darkened Chamber",
                    xPos = 3397,
                    yPos = 2133,
                    iconPosX = 41,
                    iconPosY = 44,
                    width = 690,
                    height = 140,
                    parentName = "Pyramid",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Darkened Chamber is 690 wide and spans x 3397..4087 and y
                            // 2133..2273, and Small Treasure Room spans x 4170..4470 and y
                            // 2153..2298. The spot's x of 4147 sits in the 83-wide gap, 23 to the
                            // left of the treasure room, and its y of 2208 is inside both heights.
                            // This treasure room uses the region's standard 300 by 145 size rather
                            // than the 160 by 91 or 165 by 95 boxes used by treasure rooms
                            // elsewhere.
                            type="Silver",
                            x=4147,
                            y=2208,
                            destinationMapName="Small Treasure Room"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Underground Tunnel I",
                    xPos = 2624,
                    yPos = 1922,
                    iconPosX = 44,
                    iconPosY = 21,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Underground Tunnel II",
                    xPos = 3010,
                    yPos = 1869,
                    iconPosX = 46,
                    iconPosY = 78,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "The Pit",
                    xPos = 3396,
                    yPos = 1903,
                    iconPosX = 46,
                    iconPosY = 44,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Basement Entrance",
                    xPos = 3805,
                    yPos = 1903,
                    iconPosX = 22,
                    iconPosY = 42,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Pyramid Chute",
                    xPos = 3418,
                    yPos = 1067,
                    iconPosX = 22,
                    iconPosY = 82,
                    width = 685,
                    height = 712,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "The Cliff of Ile",
                    xPos = 3418,
                    yPos = 874,
                    iconPosX = 20,
                    iconPosY = 42,
                    width = 300,
                    height = 148,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "False Room",
                    xPos = 3398,
                    yPos = 648,
                    iconPosX = 43,
                    iconPosY = 40,
                    width = 300,
                    height = 148,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "The Pit of Long Falls",
                    xPos = 2771,
                    yPos = 265,
                    iconPosX = 1058,
                    iconPosY = 429,
                    width = 300,
                    height = 148,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Flower Sanctuary",
                    xPos = 2771,
                    yPos = 324,
                    iconPosX = 667,
                    iconPosY = 138,
                    width = 300,
                    height = 148,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Emperor Boom-Boom's Tomb",
                    xPos = 3031,
                    yPos = 1331,
                    iconPosX = 24,
                    iconPosY = 44,
                    width = 300,
                    height = 212,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Forgotten Chamber II",
                    xPos = 3032,
                    yPos = 1103,
                    iconPosX = 22,
                    iconPosY = 40,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Forgotten Chamber I",
                    xPos = 3031,
                    yPos = 876,
                    iconPosX = 22,
                    iconPosY = 40,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Collapsing Room",
                    xPos = 3011,
                    yPos = 667,
                    iconPosX = 40,
                    iconPosY = 21,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Basement Stairs",
                    xPos = 1471,
                    yPos = 1216,
                    iconPosX = 807,
                    iconPosY = 729,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Ancient Altar",
                    xPos = 2475,
                    yPos = 1672,
                    iconPosX = 38,
                    iconPosY = 43,
                    width = 300,
                    height = 145,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Lair of the Asp",
                    xPos = 1956,
                    yPos = 1383,
                    iconPosX = 22,
                    iconPosY = 20,
                    width = 460,
                    height = 222,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Center of the Pyramid",
                    xPos = 2474,
                    yPos = 1103,
                    iconPosX = 151,
                    iconPosY = 311,
                    width = 60,
                    height = 200,
                    parentName = "Pyramid",
                    bathroom = true
                },
                     new MapNode()
                {
                    name = "Pharaoh's Gate",
                    xPos = 2492,
                    yPos = 1102,
                    iconPosX = 24,
                    iconPosY = 44,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Hidden Passage",
                    xPos = 2491,
                    yPos = 865,
                    iconPosX = 24,
                    iconPosY = 44,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Central Hall II",
                    xPos = 2498,
                    yPos = 667,
                    iconPosX = 171,
                    iconPosY = 24,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Pharaoh's Trap",
                    xPos = 2469,
                    yPos = 443,
                    iconPosX = 46,
                    iconPosY = 22,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Pharaoh's Road",
                    xPos = 2102,
                    yPos = 443,
                    iconPosX = 23,
                    iconPosY = 22,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid",
                    bathroom = true
                },
                     new MapNode()
                {
                    name = "Chamber of Symmetry",
                    xPos = 1564,
                    yPos = 426,
                    iconPosX = 22,
                    iconPosY = 38,
                    width = 300,
                    height = 140,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Inner Chamber",
                    xPos = 1186,
                    yPos = 220,
                    iconPosX = 22,
                    iconPosY = 22,
                    width = 677,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Central Hall I",
                    xPos = 1549,
                    yPos = 650,
                    iconPosX = 37,
                    iconPosY = 37,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Pharaoh's Keep",
                    xPos = 1182,
                    yPos = 426,
                    iconPosX = 22,
                    iconPosY = 37,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Eastern Chamber",
                    xPos = 654,
                    yPos = 0,
                    iconPosX = 285,
                    iconPosY = 23,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Audience Chamber",
                    xPos = 1009,
                    yPos = 649,
                    iconPosX = 38,
                    iconPosY = 41,
                    width = 456,
                    height = 222,
                    parentName = "Pyramid",
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Audience Chamber spans x 1009..1465 and y 649..871, and Pharaoh's
                            // Keep spans x 1182..1482 and y 426..570. The spot 1321,616 has its x
                            // inside both ranges and its y in the 79-high gap between 570 and 649,
                            // so the door leads up into the keep.
                            type="Gold",
                            x=1321,
                            y=616,
                            destinationMapName="Pharaoh's Keep"
                        }
                    }
                },
                     new MapNode()
                {
                    name = "Side Chamber IV",
                    xPos = 628,
                    yPos = 220,
                    iconPosX = 41,
                    iconPosY = 21,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Side Chamber III",
                    xPos = 265,
                    yPos = 220,
                    iconPosX = 21,
                    iconPosY = 21,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Side Chamber II",
                    xPos = 265,
                    yPos = 426,
                    iconPosX = 21,
                    iconPosY = 39,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Side Chamber I",
                    xPos = 628,
                    yPos = 441,
                    iconPosX = 39,
                    iconPosY = 23,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Outer Chamber",
                    xPos = 628,
                    yPos = 650,
                    iconPosX = 39,
                    iconPosY = 37,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid"
                },
                     new MapNode()
                {
                    name = "Pyramid Entrance",
                    xPos = 0,
                    yPos = 667,
                    iconPosX = 286,
                    iconPosY = 22,
                    width = 300,
                    height = 144,
                    parentName = "Pyramid",
                    bathroom = true
                },
                     new MapNode()
                {
                    name = "Main Chamber",
                    xPos = 1838,
                    yPos = 434,
                    iconPosX = 130,
                    iconPosY = 256,
                    width = 458,
                    height = 222,
                    parentName = "Pyramid",
                    bathroom = true,
                    blacksmith = true,
                    locks = new List<MapNode.Locks>()
                    {
                        new MapNode.Locks()
                        {
                            // Main Chamber spans x 1838..2296 and y 434..656, and Pharaoh's Road
                            // spans x 2102..2402 and y 443..583. The spot 2246,602 lies inside
                            // Main Chamber, within the road's x range and 19 below the road's
                            // bottom edge. Every entry after this one has parentName Unavailable
                            // and sets each number to 0, so those rectangles have no area and all
                            // of them share the point 0,0, as do their icon offsets.
                            type="Gold",
                            x=2246,
                            y=602,
                            destinationMapName="Pharaoh's Road"
                        }
                    }
                },
                    new MapNode()
                {
                    name = "Central Sands - Rift",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                      new MapNode()
                {
                    name = "Forest of Ents - Rift",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                      new MapNode()
                {
                    name = "The Tower - Rift",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                      new MapNode()
                {
                    name = "Biology 102 - Rift",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                      new MapNode()
                {
                    name = "Bridge of Armanhand - Rift",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                       new MapNode()
                {
                    name = "Main Lobby Glitch",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                       new MapNode()
                {
                    name = "The Quad Glitch",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                       new MapNode()
                {
                    name = "Ytivitaerc fo Sxia",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Axis Lair of the Asp",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Endless Desert Beta",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "adVancEd cOmpuTeR SciEnCE bEta",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Gymnasium",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "The Party",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Outside the Party",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Behind the Party",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Chelsea's Pool",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Old Shed",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "The Goats",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Tree House",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Chelsea's Field",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Spooky Field",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Another Spooky Field",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "InBetween Field",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Main Lobby 2",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "South Hall 2",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "The Far Side 2",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "The Quad 2",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Eli's Office",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Library One",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Library Two",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Library Three",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Library Four",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Detention",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Main Office",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                },
                        new MapNode()
                {
                    name = "Axis of Literature 2",
                    xPos = 0,
                    yPos = 0,
                    iconPosX = 0,
                    iconPosY = 0,
                    width = 0,
                    height = 0,
                    parentName = "Unavailable"
                }
            };
        }   
    }
}
