/*
 * Holds fixed lookup tables as public static arrays, filled once by the static constructor before
 * any member of the class is first used. The constants set the sizes of the arrays the constructor
 * allocates first. InitTables then assigns new arrays from literal initializers, so each table's
 * final length is the count of its literal values.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;

public static class LevelsTable
{
    public const int MaxLevel1 = 50;
    public const int MaxLevel2 = 22;
    public const int MaxLevel3 = 23;
    public const int MaxSkills = 30;

    public static int[] Level1ExpTable;
    public static int[] Level2ExpTable;
    public static int[] Level3ExpTable;
    public static int[] SkillsExpTable;
    public static int[] Level1RewardGb;
    public static int[] Level1RewardEun;
    public static float[] Level3EffTable;

    /// <summary>
    /// Runs once, before the first access to any static member, so every table is already filled
    /// when a reader first touches it.
    /// </summary>
    static LevelsTable()
    {
        Level1ExpTable = new int[MaxLevel1];
        Level2ExpTable = new int[MaxLevel2];
        Level3ExpTable = new int[MaxLevel3];
        SkillsExpTable = new int[MaxSkills];
        Level1RewardGb = new int[MaxLevel1];
        Level1RewardEun = new int[MaxLevel1];
        Level3EffTable = new float[MaxLevel3];

        InitTables();
    }

    /// <summary>
    /// Each assignment replaces the array allocated in the constructor. Level1ExpTable and both
    /// reward tables hold 50 values, SkillsExpTable 30, Level2ExpTable and Level3ExpTable 22 each,
    /// and Level3EffTable 23.
    /// </summary>
    private static void InitTables()
    {
        // Values rise steeply, from 5 at index 0 to 39315825 at index 49, which is still well
        // inside the range of int.
        Level1ExpTable = new[] {5,15,37,76,143,249,412,655,1077,1505,2199,3149,4433,6146,8407,11362,15192,20113,26394,34353,44377,56931,72568,91947,115853,145214,181127,224882,
                              277996,342247,419713,512821,624395,757716,916591,1105426,1329313,1594124,1906627,2274598,2723523,3293658,4046236,5077268,6541333,8693509,11964817,17100771,25421016,39315825};

        Level2ExpTable = new[] { 1250, 3864, 9241, 19060, 35658, 62224, 103032, 163721, 251646, 376282, 549727, 787291, 1108199, 1536424, 2101672, 2840541, 3797878, 5028368, 6598393, 8588189, 11323800, 15066998  };

        Level3ExpTable = new[] { 20, 62, 148, 305, 571, 996, 1649, 2620, 4026, 6021, 8796, 12597, 17731, 24583, 33627, 45449, 60766, 80454, 105574, 137411, 183214, 247587 };

        SkillsExpTable = new[] {
            4,8,13,23,36,56,84,123,176,248,344,471,637,852,1128,1480,1926,2489,3193,4070,5500,7140,9270,12050,15600,20000,26300,34200,45000,58000
        };

        Level1RewardGb = new[] {
            918,954,1029,2267,5555,10000,13742,15292,17523,30600,38400,43900,54000,59000,71300,83700,87800,96500,110000,130000,155321,210000,275986,321814,
            405486,508250,633944,787086,972985,1100000,1200000,1300000,1400000,1500000,1600000,1700000,1800000,1900000,2000000,
            2800000, 3600000, 4400000, 5200000, 6000000, 6800000, 7600000, 8400000, 9200000, 10000000, 15000000
        };

        // Every fifth entry from index 14 to index 34 stands above its neighbours, e.g. 50 at
        // index 14 between 1 and 2.
        Level1RewardEun = new[] {
            0,0,0,0,1,1,1,1,1,1,1,1,1,1,50,2,2,2,2,25,3,3,3,3,30,3,3,3,3,35,4,4,4,4,35,4,4,4,10,50,65,70,80,90,100,110,120,130,140,150
        };

        // Rises in steps of 0.2, from 1 at index 0 to 5.4 at index 22, i.e. 1 + 0.2 × index.
        Level3EffTable = new[] {
            1f, 1.2f, 1.4f, 1.6f, 1.8f, 2f, 2.2f, 2.4f, 2.6f, 2.8f, 3f, 3.2f, 3.4f, 3.6f, 3.8f, 4f, 4.2f, 4.4f, 4.6f, 4.8f, 5f, 5.2f, 5.4f
        };
    }
}
