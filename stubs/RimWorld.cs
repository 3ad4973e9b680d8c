// A plain stand-in for RimWorld and Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Verse;

namespace UnityEngine
{
    public struct Color(float r, float g, float b, float a)
    {
        public float r = r, g = g, b = b, a = a;
        /// <summary>
        /// Prints plain comma-separated components, which the tests match; Unity's Color prints
        /// RGBA( ) with three decimals.
        /// </summary>
        public override string ToString() => $"({r}, {g}, {b}, {a})";
    }

    /// <summary>
    /// Uses a fixed tolerance of 1E-05, whereas Unity's Mathf.Approximately scales its tolerance
    /// with the size of the values.
    /// </summary>
    public static class Mathf { public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1E-05f; }
}

namespace Verse
{
    public struct IntVec3(int x, int z)
    {
        public static readonly IntVec3 North = new(0, 1), South = new(0, -1), East = new(1, 0);
        public int x = x, z = z;
        public static IntVec3 operator +(IntVec3 a, IntVec3 b) => new(a.x + b.x, a.z + b.z);
        public override string ToString() => $"({x}, {z})";
        public IntVec3 RotatedBy(Rot4 rot) => rot.AsInt == 0 ? this : new IntVec3(z, -x).RotatedBy(new() { AsInt = rot.AsInt - 1 });
    }

    public struct Rot4 { public int AsInt; }
    public enum Traversability { Standable, Impassable }
    public class BuildableDef { public Traversability passability; }
    public class ThingDef : BuildableDef { public BuildableDef entityDefToBuild; }
    public class Thing { public ThingDef def; public IntVec3 Position; public Rot4 Rotation; public Map Map; public virtual void TickRare() { } }
    public class Building : Thing { }
    public class Map { public List<Thing> things = []; public List<RoomGroup> roomGroups = []; }
    public class RoomGroup { public float Temperature; public bool UsesOutdoorTemperature; public List<IntVec3> Cells = []; }
    public static class Find { public static Map CurrentMap; }
    /// <summary>
    /// Returns the key unchanged; RimWorld looks it up in the active language.
    /// </summary>
    public static class Translator { public static string Translate(this string key) => key; }
    /// <summary>
    /// Writes the colour and cells to the console instead of drawing outlines on the map as
    /// RimWorld does.
    /// </summary>
    public static class GenDraw { public static void DrawFieldEdges(List<IntVec3> cells, Color color) => Console.WriteLine($"{color}: {string.Join(" ", cells)}"); }

    public static class GridsUtility
    {
        public static bool Impassable(this IntVec3 cell, Map map) => map.things.Any(thing => thing.Position.Equals(cell) && thing.def.passability == Traversability.Impassable);
        public static T GetFirstThing<T>(this IntVec3 cell, Map map) where T : Thing => map.things.OfType<T>().FirstOrDefault(thing => thing.Position.Equals(cell));
        public static RoomGroup GetRoomGroup(this IntVec3 cell, Map map) => map.roomGroups.FirstOrDefault(group => group.Cells.Contains(cell));
        public static float GetTemperature(this IntVec3 cell, Map map) => cell.GetRoomGroup(map).Temperature;
    }

    public static class GenTemperature
    {
        public static readonly Color ColorSpotCold = new(0, 0, 1, 1), ColorSpotHot = new(1, 0, 0, 1);
        public static readonly Color ColorRoomCold = new(0, 0, 1, 0.3f), ColorRoomHot = new(1, 0, 0, 0.3f);
        public static float ControlTemperatureTempChange(IntVec3 cell, Map map, float energyLimit, float targetTemperature)
        {
            RoomGroup group = cell.GetRoomGroup(map);
            float toTarget = targetTemperature - group.Temperature;
            return group.UsesOutdoorTemperature ? 0f : Math.Max(Math.Min(energyLimit / group.Cells.Count, Math.Max(0f, toTarget)), Math.Min(0f, toTarget));
        }
        public static void PushHeat(this IntVec3 cell, Map map, float energy) => cell.GetRoomGroup(map).Temperature += ControlTemperatureTempChange(cell, map, energy, energy * float.MaxValue);
    }

    public struct AcceptanceReport
    {
        public bool Accepted; public string Reason;
        public static implicit operator AcceptanceReport(bool accepted) => new() { Accepted = accepted };
        public static implicit operator AcceptanceReport(string reason) => new() { Reason = reason };
    }

    public class PlaceWorker
    {
        public virtual void DrawGhost(ThingDef def, IntVec3 center, Rot4 rot, Color ghostCol, Thing thing = null) { }
        public virtual AcceptanceReport AllowsPlacing(BuildableDef def, IntVec3 center, Rot4 rot, Map map, Thing thingToIgnore = null, Thing thing = null) => true;
    }
}

namespace RimWorld
{
    public class Frame : Thing { }
    public class Blueprint : Thing { }
    public class CompProperties_Power { public float basePowerConsumption; }
    public class CompPowerTrader { public bool PowerOn; public float PowerOutput; public CompProperties_Power Props; }
    public class CompProperties_TempControl { public float energyPerSecond, lowPowerConsumptionFactor; }
    public class CompTempControl { public float targetTemperature; public bool operatingAtHighPower; public CompProperties_TempControl Props; }
    public class Building_TempControl : Building { public CompPowerTrader compPowerTrader; public CompTempControl compTempControl; }
}
