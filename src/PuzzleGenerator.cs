/*
 * Works out how many planets out of a fixed pool end up with an artefact inside a puzzle, with an
 * artefact in an extra slot, or with no artefact at all, using only static weight tables. The
 * planet-type weights in planetGenerationPercentage sum to 100, and each is multiplied by 10, so
 * the pool is 1000. CalculateArtefactNumber works through three levels. First it gives each planet
 * type its share of the pool. The matching availableCombo row then splits that share across the
 * twelve puzzle kinds in puzzles, and each kind's weighted layout list splits the kind's count
 * across its layouts. At the kind and layout levels it floors each share to a whole count and
 * carries the fraction on to the next entry, so rounding is spread rather than dropped. It resets
 * the three public counters before filling them, and it never reads visibilityCombo.
 */
using UnityEngine;

/// <summary>
/// The class holds no instance state. Every table and counter is static, so all callers share them,
/// and a change to any table affects the next CalculateArtefactNumber call everywhere.
/// </summary>
[System.Serializable]
public class PuzzleGenerator : MonoBehaviour{
    /// <summary>
    /// These totals are written only by CalculateArtefactNumber and stay 0 until it runs.
    /// puzzleArtefact sums layouts whose Artefact sits at index 0 to 3, and extraArtefact sums
    /// those with it at index 5 or 6. noArtefact sums layouts that hold no Artefact at all. Their
    /// combined total is the number of planets the method placed in layouts.
    /// </summary>
    [System.NonSerialized]
    public static int puzzleArtefact = 0,
                      extraArtefact = 0,
                      noArtefact = 0;

    /// <summary>
    /// Nineteen six-flag sets, one per planet type. planetGenerationPercentage pairs entry i with
    /// weight i, so both arrays use the same order. This field must stay declared above
    /// planetGenerationPercentage. C# runs static field initializers in textual order, so if it
    /// were moved below, it would still be null when that array indexes it, and initializing the
    /// type would throw.
    /// </summary>
    [System.NonSerialized]
    public static PlanetGeneration[] pgArray = { new PlanetGeneration(false, false, false, false, false, false),
                                                 new PlanetGeneration(true , true , true , true , true , true ),
                                                 new PlanetGeneration(true , true , false, true , true , true ),
                                                 new PlanetGeneration(true , true , true , false, true , true ),
                                                 new PlanetGeneration(true , true , true , true , false, true ),
                                                 new PlanetGeneration(true , true , true , false, true , false),
                                                 new PlanetGeneration(true , true , false, true , false, true ),
                                                 new PlanetGeneration(true , true , false, false, true , true ),
                                                 new PlanetGeneration(true , true , false, false, false, true ),
                                                 new PlanetGeneration(true , true , true , false, false, false),
                                                 new PlanetGeneration(true , true , false, false, true , false),
                                                 new PlanetGeneration(true , true , false, false, false, false),
                                                 new PlanetGeneration(true , true , true , false, false, true ),
                                                 new PlanetGeneration(true , false, false, true , true , true ),
                                                 new PlanetGeneration(true , false, false, true , false, true ),
                                                 new PlanetGeneration(true , false, false, false, true , true ),
                                                 new PlanetGeneration(true , false, false, false, false, true ),
                                                 new PlanetGeneration(true , false, false, false, true , false),
                                                 new PlanetGeneration(true , false, false, false, false, false) };

    /// <summary>
    /// Planet-type weights that add up to 100. Each one is multiplied by 10 in
    /// CalculateArtefactNumber, so entry 11 with weight 21 stands for 210 of the 1000 planets. The
    /// method uses an entry's position as the row index into availableCombo. The two arrays must
    /// therefore keep the same order and length, because a 20th entry here would read past
    /// availableCombo's 19 rows and throw IndexOutOfRangeException.
    /// </summary>
    [System.NonSerialized]
    public static PlanetGenerationPercentage[] planetGenerationPercentage = { new PlanetGenerationPercentage(pgArray[0] , 10),
                                                                              new PlanetGenerationPercentage(pgArray[1] , 1 ),
                                                                              new PlanetGenerationPercentage(pgArray[2] , 3 ),
                                                                              new PlanetGenerationPercentage(pgArray[3] , 3 ),
                                                                              new PlanetGenerationPercentage(pgArray[4] , 2 ),
                                                                              new PlanetGenerationPercentage(pgArray[5] , 3 ),
                                                                              new PlanetGenerationPercentage(pgArray[6] , 5 ),
                                                                              new PlanetGenerationPercentage(pgArray[7] , 2 ),
                                                                              new PlanetGenerationPercentage(pgArray[8] , 8 ),
                                                                              new PlanetGenerationPercentage(pgArray[9] , 4 ),
                                                                              new PlanetGenerationPercentage(pgArray[10], 8 ),
                                                                              new PlanetGenerationPercentage(pgArray[11], 21),
                                                                              new PlanetGenerationPercentage(pgArray[12], 5 ),
                                                                              new PlanetGenerationPercentage(pgArray[13], 1 ),
                                                                              new PlanetGenerationPercentage(pgArray[14], 3 ),
                                                                              new PlanetGenerationPercentage(pgArray[15], 3 ),
                                                                              new PlanetGenerationPercentage(pgArray[16], 3 ),
                                                                              new PlanetGenerationPercentage(pgArray[17], 5 ),
                                                                              new PlanetGenerationPercentage(pgArray[18], 10)};

    /// <summary>
    /// A 19 by 12 table: one row per planet type, in planetGenerationPercentage order, and one
    /// column per puzzle kind, by index into puzzles. Each row adds up to 100, so a type's planets
    /// are split completely across the kinds. Row 0 gives kind 0 75 and kind 4 25 of that type's
    /// 100 planets. A zero cell normally yields 0, because the running carry stays below 1. In the
    /// last column, the 0.01 nudge can lift a carry near 1 up to a whole planet. Rows need at least
    /// as many columns as puzzles has kinds.
    /// </summary>
    [System.NonSerialized]
    public static int[][] availableCombo = new int[][] {
        new int[] {75,  0,  0,  0,  25,  0,  0,  0,  0,  0,  0,  0},

        new int[] {50,  0,  0,  45,  5,  0,  0,  0,  0,  0,  0,  0},

        new int[] {12,  0,  20,  0,  4,  0,  0,  24,  40,  0,  0,  0},

        new int[] {15,  15, 0,  20,  15, 0,  10, 0,  0,  25, 0,  0},

        new int[] {40,  0,  0,  20,  40, 0,  0,  0,  0,  0,  0,  0},

        new int[] {10,  15, 0,  20,  5,  0,  20, 0,  0,  30, 0,  0},

        new int[] {15,  0,  25, 0,  5,  0,  0,  20,  35, 0,  0,  0},

        new int[] {5,  15, 3,  0,   5,  7,  0,  3,   3,  5,  28, 26},

        new int[] {6,   6,  6,  0,  6,  7,  0,  8,  6,  5,  25, 25},

        new int[] {15,  20, 0,  20,  5,  0,  15, 0,  0,  25, 0,  0},

        new int[] {6, 0,  8,  0,  2,  7,  0,  7,  12,  7,  26, 25},

        new int[] {6, 7,  7,  0,  2,  7,  0,  4,  9,  7,  26, 25},

        new int[] {15, 15,  0,  25, 5,  0,  15, 0,  0,  25, 0,  0},

        new int[] {60, 0, 0, 0, 40, 0,  0,  0,  0,  0,  0,  0},
        
        new int[] {80, 0, 0, 0, 20, 0,  0,  0,  0,  0,  0,  0},

        new int[] {30, 45, 0, 0, 10, 0,  0,  0,  0,  15, 0,  0},

        new int[] {35, 40, 0, 0, 10, 0,  0,  0,  0,  15, 0,  0},

        new int[] {40, 35, 0, 0, 10, 0,  0,  0,  0,  15, 0,  0},

        new int[] {40, 35, 0, 0, 10, 0,  0,  0,  0,  15, 0,  0},
    };

    /// <summary>
    /// Has the same 19 by 12 shape and indexing as availableCombo, with a VisCombo per planet type
    /// and puzzle kind. CalculateArtefactNumber does not read it, so editing it leaves the three
    /// counters unchanged.
    /// </summary>
    [System.NonSerialized]
    public static VisCombo[][] visibilityCombo = new VisCombo[][] {
        new VisCombo[] {VisCombo.A    , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.A    , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.AGN  , VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.AGN  , VisCombo.None, VisCombo.AGN  , VisCombo.None, VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.AGN  , VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.AGDN , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.None, VisCombo.AGDN , VisCombo.None, VisCombo.None, VisCombo.AGDN , VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.AN   , VisCombo.None, VisCombo.None, VisCombo.AN   , VisCombo.AN   , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.AGDN , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.None, VisCombo.AGDN , VisCombo.None, VisCombo.None, VisCombo.AGDN , VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.AGN  , VisCombo.None, VisCombo.AGN  , VisCombo.None, VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.AGN  , VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.AGDN , VisCombo.A    , VisCombo.None, VisCombo.A    , VisCombo.AGDN , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.AGDN , VisCombo.AGDN , VisCombo.AGDN},

        new VisCombo[] {VisCombo.A    , VisCombo.ADN  , VisCombo.A    , VisCombo.None, VisCombo.A    , VisCombo.ADN  , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.ADN  , VisCombo.ADN  , VisCombo.ADN },

        new VisCombo[] {VisCombo.A    , VisCombo.ADN  , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.None, VisCombo.ADN  , VisCombo.None, VisCombo.None, VisCombo.ADN  , VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.AGDN , VisCombo.A    , VisCombo.None, VisCombo.A    , VisCombo.AGDN , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.AGDN , VisCombo.AGDN , VisCombo.AGDN},

        new VisCombo[] {VisCombo.A    , VisCombo.ADN  , VisCombo.A    , VisCombo.None, VisCombo.A    , VisCombo.ADN  , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.ADN  , VisCombo.ADN  , VisCombo.ADN },

        new VisCombo[] {VisCombo.A    , VisCombo.ADN  , VisCombo.None, VisCombo.A    , VisCombo.A    , VisCombo.None, VisCombo.ADN  , VisCombo.None, VisCombo.None, VisCombo.ADN  , VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.AGN  , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.AN   , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.AN   , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.AGDN , VisCombo.None, VisCombo.None, VisCombo.A    , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.AGDN , VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.ADN  , VisCombo.None, VisCombo.None, VisCombo.A    , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.ADN  , VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.AGDN , VisCombo.None, VisCombo.None, VisCombo.A    , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.AGDN , VisCombo.None, VisCombo.None},

        new VisCombo[] {VisCombo.A    , VisCombo.ADN  , VisCombo.None, VisCombo.None, VisCombo.A    , VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.None, VisCombo.ADN  , VisCombo.None, VisCombo.None},
    };

    /// <summary>
    /// Twelve puzzle kinds, numbered 0 to 11 by the markers, in the same order as availableCombo's
    /// columns. Each kind is a weighted list of seven-slot Palace layouts, and the weights within
    /// each list add up to 100. Every listed layout has Fuel at index 4, and the position of
    /// Artefact decides which counter the layout's planets go to. The third layout of kind 0 has no
    /// Artefact, so its planets count toward noArtefact. In kind 10, one layout has weight 0 and so
    /// receives no planets; it only passes its carry on.
    /// </summary>
    [System.NonSerialized]
    public static PuzzlePercentage[][] puzzles = new PuzzlePercentage[][]{
        //0 -----
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 45),
                                new PuzzlePercentage(new Palace[] { Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 40)},

        //1
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 25),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 50),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 10)},

        //2
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 25),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 50),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 10)},

        //3
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Beacon,  Palace.Artefact  }, 25),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 25),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Artefact,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 40),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 10)},

        //4
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Local,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 35),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Artefact,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 50),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 10)},

        //5
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 16),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 16),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 16),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 13),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2)},

        //6
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Beacon,  Palace.Artefact  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Beacon,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 20),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Beacon,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 7),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Move,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 16),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Artefact,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 16),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Beacon,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Beacon,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3)},

        //7
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Beacon,  Palace.Artefact  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Beacon,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 20),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Beacon,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 20),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 9),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Rotate,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Artefact,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 10),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Beacon,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Beacon,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3)},

        //8
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Local,  Palace.Artefact  }, 11),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 8),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Local,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Local,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 8),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 11),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Rotate,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Artefact,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Local,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2)},

        //9
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Local,  Palace.Artefact  }, 11),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 11),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Local,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Local,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 15),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 11),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 11),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Move,  Palace.Artefact,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 13),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Artefact,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 11),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Local,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2)},

        //10
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 6),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Beacon,  Palace.Artefact  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Beacon,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 6),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Beacon,  Palace.Move,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 7),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Beacon,  Palace.Artefact,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 6),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Beacon,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Beacon,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Artefact,  Palace.Beacon,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Beacon,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Move,  Palace.Beacon,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Beacon,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Beacon,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 0),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Beacon,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Beacon,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Artefact,  Palace.Beacon,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Beacon,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Beacon,  Palace.Rotate,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Beacon,  Palace.Artefact,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Rotate,  Palace.Beacon,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Beacon,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Rotate,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Rotate,  Palace.Move,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Rotate,  Palace.Artefact,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Move,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Move,  Palace.Rotate,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Move,  Palace.Artefact,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Artefact,  Palace.Rotate,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Beacon,  Palace.Artefact,  Palace.Move,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Beacon,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Move,  Palace.Beacon,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Beacon,  Palace.Rotate,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Beacon,  Palace.Move,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Rotate,  Palace.Beacon,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Beacon,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1)},

        //11
        new PuzzlePercentage[]{ new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Local,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Local,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Local,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Move,  Palace.Artefact,  Palace.Local,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Local,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Local,  Palace.Move,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Local,  Palace.Artefact,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Move,  Palace.Local,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Rotate,  Palace.Artefact,  Palace.Local,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Local,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Local,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Local,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Local,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Rotate,  Palace.Artefact,  Palace.Local,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Local,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Local,  Palace.Rotate,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Local,  Palace.Artefact,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Rotate,  Palace.Local,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 6),
                                new PuzzlePercentage(new Palace[] { Palace.Move,  Palace.Artefact,  Palace.Local,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Rotate,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Move,  Palace.Artefact  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Move,  Palace.Empty,  Palace.Empty,  Palace.Fuel,  Palace.Rotate,  Palace.Artefact  }, 4),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Rotate,  Palace.Move,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Rotate,  Palace.Move,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 5),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Rotate,  Palace.Artefact,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 3),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Move,  Palace.Rotate,  Palace.Empty,  Palace.Fuel,  Palace.Empty,  Palace.Artefact  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Move,  Palace.Rotate,  Palace.Artefact,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Move,  Palace.Artefact,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Artefact,  Palace.Rotate,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Local,  Palace.Artefact,  Palace.Move,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 2),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Move,  Palace.Local,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Rotate,  Palace.Local,  Palace.Move,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Rotate,  Palace.Local,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1),
                                new PuzzlePercentage(new Palace[] { Palace.Artefact,  Palace.Move,  Palace.Local,  Palace.Rotate,  Palace.Fuel,  Palace.Empty,  Palace.Empty  }, 1)}
    };

    /// <summary>
    /// Fills the three counters by going down the three tables in turn. Each planet type becomes
    /// percent times 10 planets. The type's availableCombo row turns that into a per-kind count,
    /// and each kind's layout weights turn the count into per-layout counts. Finally, each layout
    /// count is added to one counter depending on where the layout holds its Artefact. Every step
    /// floors and carries the remainder forward. As a result, a type's kind counts and a kind's
    /// layout counts add up to their whole-number totals instead of losing up to one per entry.
    /// </summary>
    public static void CalculateArtefactNumber()
    {
        // The counters are cleared first because the loop only adds to them. Without this, a
        // second call would add a second set of totals on top of the first.
        puzzleArtefact = 0;
        extraArtefact = 0;
        noArtefact = 0;
        // The foreach gives no position, so this tracks which planetGenerationPercentage entry is
        // being handled and picks the matching availableCombo row. It goes up by one at the end of
        // each pass.
        int typeIndex = 0;
        // The kind-level carry. It holds the fraction left over after flooring the previous kind's
        // share.
        float kindCarry = 0;
        // The layout-level carry, kept separate so that layout rounding does not mix with kind
        // rounding.
        float layoutCarry = 0;
        // Planet types are handled in array order, and that order must match the row order of
        // availableCombo.
        foreach (PlanetGenerationPercentage pgp in planetGenerationPercentage)
        {
            // The kind carry restarts for each planet type, so a leftover fraction from one type
            // never becomes a planet of another. Each type's kind counts therefore add up to its
            // own total.
            kindCarry = 0;
            // On a jagged array, GetLength(0) is the outer length, so this loops over all twelve
            // puzzle kinds and reads columns 0 to 11 of the type's availableCombo row.
            for (int kind = 0; kind < puzzles.GetLength(0); kind++)
            {
                // This is the type's planet count (percent times 10) times the kind's weight,
                // divided by 100 as a float so the fraction is kept. For type 11 (weight 21,
                // giving 210 planets) and kind 0 (weight 6), it comes to 210 * 6 / 100 = 12.6.
                float kindShare = pgp.percent * 10 * PuzzleGenerator.availableCombo[typeIndex][kind] / 100.0f;
                // On the last kind, a small amount is added to the carry. A fraction that float
                // sums have left just under 1, such as 0.9999, would otherwise be floored away,
                // and the type would come out one planet short of its total.
                if (kind == puzzles.GetLength(0) - 1) kindCarry += 0.01f;
                // The carried fraction is added before flooring. Continuing type 11: kind 0 gives
                // floor(12.6 + 0) = 12 and carries 0.6. Kind 1 (weight 7) has a share of 14.7, so
                // it gives floor(14.7 + 0.6) = 15 and carries 0.3.
                int kindCount = Mathf.FloorToInt(kindShare + kindCarry);
                // This clamps to zero, so a negative weight placed in availableCombo cannot
                // subtract planets from the counters.
                if (kindCount < 0) kindCount = 0;
                // Both branches give kindShare + kindCarry - kindCount. That is the fraction
                // left after taking a whole count, carried on to the next puzzle kind so that
                // fractions are not lost. Example: 30 planets with a 12% weight gives 3.6. It
                // counts 3 and carries 0.6, which is added to the next kind's share.
                if (kindCount > kindShare) kindCarry = kindShare + kindCarry - kindCount; else kindCarry += kindShare - kindCount;
                // The layout-level carry restarts for each puzzle kind. It spreads the kindCount
                // planets over its layouts in the same floor-and-carry way used for kinds.
                layoutCarry = 0;
                // The layout list for this kind. It sits at the same index in puzzles as the
                // column just read from availableCombo.
                PuzzlePercentage[] layouts = PuzzleGenerator.puzzles[kind];
                // The loop runs even when kindCount is 0. Every layout share is then 0 and the
                // final nudge floors to 0, so nothing is added.
                for (int layout = 0; layout < layouts.Length; layout++)
                {
                    // This gives the first position of Artefact in the seven slots, and the code
                    // treats -1 as meaning the layout has none. Each listed layout holds at most
                    // one Artefact, so the first position is its only one.
                    int artefactSlot = ArrayUtil.IndexOf(layouts[layout].puzzle, Palace.Artefact);
                    // The kind's whole count is split by this layout's weight. For kind 0 with
                    // kindCount 75, layout 0 (weight 15) gets 75 * 15 / 100 = 11.25.
                    float layoutShare = kindCount * layouts[layout].percent / 100.0f;
                    // Same last-entry nudge as for kinds, so that the layout counts of a puzzle
                    // kind add up to kindCount rather than falling one short.
                    if (layout == layouts.Length - 1) layoutCarry += 0.01f;
                    // This is the same floor-with-carry step as for kinds. Kind 0 with 75 planets:
                    // layout 0 gives floor(11.25) = 11 and carries 0.25. Layout 1 (weight 45)
                    // gives floor(33.75 + 0.25) = 34 and carries 0. Layout 2 (weight 40) gives
                    // floor(30 + 0.01) = 30. The total is 11 + 34 + 30 = 75.
                    int layoutCount = Mathf.FloorToInt(layoutShare + layoutCarry);
                    // This clamps to zero, the same as the kind-level guard, so a negative layout
                    // weight cannot reduce a counter.
                    if (layoutCount < 0) layoutCount = 0;
                    // This keeps the leftover fraction for the next layout of the same kind. The
                    // carry stays below 1 after each step, which is why a weight-0 layout receives
                    // nothing.
                    if (layoutCount > layoutShare) layoutCarry = layoutShare + layoutCarry - layoutCount; else layoutCarry += layoutShare - layoutCount;
                    // Each layout's count goes to exactly one counter, so the three counters
                    // together add up to every planet placed. In the kind 0 trace, layout 0
                    // (Artefact at index 6) adds 11 to extraArtefact and layout 1 (Artefact at
                    // index 0) adds 34 to puzzleArtefact. Layout 2 has no Artefact and adds 30 to
                    // noArtefact.
                    if (artefactSlot != -1)
                    {
                        // Index 4 holds Fuel in every listed layout, so an Artefact is found
                        // either at index 0 to 3, which counts as puzzleArtefact, or at index 5 or
                        // 6, which counts as extraArtefact.
                        if (artefactSlot < 4) PuzzleGenerator.puzzleArtefact += layoutCount;
                        else PuzzleGenerator.extraArtefact += layoutCount;
                    }
                    else PuzzleGenerator.noArtefact += layoutCount;
                }
            }
            // The increment must stay after the kind loop so that every kind of this planet type
            // reads the same availableCombo row. If it were moved earlier, each type would use the
            // next type's row, and the last type would read past the end of the table.
            typeIndex++;
        }
    }
}
