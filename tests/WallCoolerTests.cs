/*
 * Checks the wall cooler and its place worker on the stub map: one rare tick of cooling and power
 * draw, placement refused by blockers beside the cooler, and the order of ghost outlines. Each
 * case uses a cooler at (0, 1) between a front room at z 0 and a back room at z 3. xUnit makes a
 * fresh instance per case, so things and cells added in one case do not carry over.
 */
using System;
using Industrial_WallCooler;
using IndustrialWallCooler;
using RimWorld;
using Verse;
using Xunit;

public class WallCoolerTests
{
    private readonly RoomGroup front = new() { Temperature = 21f, Cells = [new(0, 0), new(1, 0)] };
    private readonly RoomGroup back = new() { Temperature = 34f, Cells = [new(0, 3), new(1, 3)] };
    private readonly ThingDef wall = new() { passability = Traversability.Impassable };
    private readonly Building_WallCooler cooler = new()
    {
        Position = new(0, 1),
        compPowerTrader = new() { Props = new() { basePowerConsumption = 400f } },
        compTempControl = new() { Props = new() { energyPerSecond = -21f, lowPowerConsumptionFactor = 0.1f } }
    };

    public WallCoolerTests()
    {
        // Back is listed first because GetRoomGroup returns the first group holding a cell, so
        // when back also takes front's cells, those cells resolve to back.
        cooler.Map = Find.CurrentMap = new() { roomGroups = [back, front] };
    }

    [Theory]
    [InlineData(9, -57.75f, -400f)]
    [InlineData(9, -100f, 0f)]
    [InlineData(3, -100f, -40f)]
    [InlineData(9, 21f, -40f)]
    public void CoolsTheFrontAtFullPowerUntilTheTarget(int wallZ, float target, float powerOutput)
    {
        cooler.compPowerTrader.PowerOn = powerOutput != 0f;
        cooler.compTempControl.targetTemperature = target;
        cooler.Map.things.Add(new() { def = wall, Position = new(0, wallZ) });
        cooler.TickRare();
        // Only the full-power case moves temperatures: front from 21 to -57.75, back up by
        // 0.00196875. The idle, blocked and at-target cases leave both unchanged, drawing 0 or
        // -40, which is the 400 base times the 0.1 low factor.
        Assert.Equal(powerOutput == -400f ? -57.75f : 21f, front.Temperature, 3);
        Assert.Equal(powerOutput == -400f ? 34.00196875f : 34f, back.Temperature, 5);
        Assert.Equal(powerOutput, cooler.compPowerTrader.PowerOutput);
    }

    [Theory]
    [InlineData(null, 0)]
    [InlineData(typeof(Thing), 0)]
    [InlineData(typeof(Frame), 2)]
    [InlineData(typeof(Blueprint), 0)]
    public void AllowsPlacingOnlyWithFreeFrontAndBackCells(Type blockerType, int z)
    {
        Thing blocker = (Thing)Activator.CreateInstance(blockerType ?? typeof(Thing));
        // Only the plain Thing is impassable itself; Frame and Blueprint carry the wall only as
        // entityDefToBuild. The null case is a plain Thing with a passable def, the one case
        // expected to be accepted.
        blocker.def = blockerType == typeof(Thing) ? wall : new() { entityDefToBuild = wall };
        blocker.Position = new(0, z);
        cooler.Map.things.Add(blocker);
        Assert.Equal(blockerType == null, new PlaceWorker_IndWallCooler().AllowsPlacing(null, cooler.Position, default, cooler.Map).Accepted);
    }

    [Theory]
    [InlineData(true, false, "(1, 0.7, 0, 0.5)")]
    [InlineData(false, false, "(1, 0, 0, 0.3)")]
    [InlineData(false, true, "(0, 0, 1, 0.3)")]
    public void GhostOutlinesTheCellsThenTheRooms(bool oneRoom, bool backOutdoors, string firstRoomColour)
    {
        back.Cells.AddRange(oneRoom ? front.Cells : []);
        back.UsesOutdoorTemperature = backOutdoors;
        System.IO.StringWriter output = new();
        Console.SetOut(output);
        new PlaceWorker_IndWallCooler().DrawGhost(null, cooler.Position, default, default);
        Assert.StartsWith("(0, 0, 1, 1): (0, 0) (1, 0)\n(1, 0, 0, 1): (0, 3) (1, 3)\n" + firstRoomColour + ": ", output.ToString());
    }
}
