// Does RimWorld's part: reads the ThingDef, makes its classes, runs them on a stand-in map.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RimWorld;
using Verse;

XElement def = XElement.Load("src/Defs/ThingDefs/IndustrialWallCooler.xml");
XElement Field(string name) => def.Descendants(name).First();
// Make reads the first matching element's text as a type name from the Industrial_WallCooler
// assembly and builds it with its parameterless constructor.
object Make(string name) => Activator.CreateInstance(Assembly.Load("Industrial_WallCooler").GetType(Field(name).Value));
Building_TempControl cooler = (Building_TempControl)Make("thingClass");
PlaceWorker placeWorker = (PlaceWorker)Make("placeWorkers");
CompPowerTrader power = cooler.compPowerTrader = new() { Props = new() { basePowerConsumption = (float)Field("basePowerConsumption") } };
cooler.compTempControl = new() { targetTemperature = 5f, Props = new() { energyPerSecond = (float)Field("energyPerSecond"), lowPowerConsumptionFactor = (float)Field("lowPowerConsumptionFactor") } };
RoomGroup front = new() { Temperature = 21f }, back = new() { Temperature = 21f };
// DrawGhost takes no map, so it can reach this one only through Find.CurrentMap.
Map map = Find.CurrentMap = cooler.Map = new() { roomGroups = [front, back] };
// Rooms span x 0 to 3: front in rows z 0 and 1, back in rows 3 and 4, leaving row 2 for the
// cooler.
for (int x = 0; x < 4; x++)
{
    front.Cells.AddRange([new(x, 0), new(x, 1)]);
    back.Cells.AddRange([new(x, 3), new(x, 4)]);
}
// The impassable blueprint at (0, 1) borders the first candidate cell (0, 2) but not (2, 2), where
// the cooler goes.
map.things.Add(new Blueprint { def = new() { entityDefToBuild = new() { passability = Traversability.Impassable } }, Position = new(0, 1) });
Console.WriteLine(placeWorker.AllowsPlacing(null, new(0, 2), default, map).Reason);
Console.WriteLine(placeWorker.AllowsPlacing(null, cooler.Position = new(2, 2), default, map).Accepted);
placeWorker.DrawGhost(null, cooler.Position, default, default);
for (int tick = 1; tick <= 4; tick++)
{
    // Power is on for ticks 1 to 3 and off on tick 4.
    power.PowerOn = tick < 4;
    cooler.TickRare();
    Console.WriteLine($"Power {power.PowerOn}: front {front.Temperature} C, back {back.Temperature} C, {power.PowerOutput} W, high {cooler.compTempControl.operatingAtHighPower}");
}
