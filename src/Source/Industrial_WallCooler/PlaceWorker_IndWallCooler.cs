/*
 * Supports placing the wall cooler. It draws a ghost that outlines the cold and hot spots and the
 * rooms around them, and it rejects spots where the cell directly in front or directly behind is
 * blocked. A spot also counts as blocked if it holds a frame or blueprint for an impassable
 * building.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Verse;
using RimWorld;

namespace IndustrialWallCooler
{
    public class PlaceWorker_IndWallCooler : PlaceWorker
    {
        /// <summary>
        /// The cold cells are the cell in front (rotated south) and the cell east of it. The hot
        /// cells are two steps rotated north and the cell east of that. Each pair is outlined in
        /// its temperature colour.
        /// </summary>
        public override void DrawGhost(ThingDef def, IntVec3 center, Rot4 rot, Color ghostCol, Thing thing = null)
        {
            Map currentMap = Find.CurrentMap;
            IntVec3 coldCell = center + IntVec3.South.RotatedBy(rot);
            IntVec3 coldCell2 = center + IntVec3.East.RotatedBy(rot) + IntVec3.South.RotatedBy(rot);
            IntVec3 hotCell = center + IntVec3.North.RotatedBy(rot) + IntVec3.North.RotatedBy(rot);
            IntVec3 hotCell2 = center + IntVec3.North.RotatedBy(rot) + IntVec3.North.RotatedBy(rot) + IntVec3.East.RotatedBy(rot);
            GenDraw.DrawFieldEdges(new List<IntVec3>
            {
                coldCell,coldCell2
            }, GenTemperature.ColorSpotCold);
            GenDraw.DrawFieldEdges(new List<IntVec3>
            {
                hotCell,hotCell2
            }, GenTemperature.ColorSpotHot);
            RoomGroup coldRoom = coldCell.GetRoomGroup(currentMap);
            RoomGroup coldRoom2 = coldCell2.GetRoomGroup(currentMap);
            RoomGroup hotRoom = hotCell.GetRoomGroup(currentMap);
            RoomGroup hotRoom2 = hotCell2.GetRoomGroup(currentMap);
            // Room outlines are drawn only when all four cells belong to a room group; a single
            // null skips them all.
            if (hotRoom != null && hotRoom2 != null && coldRoom != null && coldRoom2 != null)
            {
                // When all four cells share one indoor room group, that room gets a single orange
                // outline and the method returns. Because hotRoom2 equals hotRoom there, the
                // second call redraws the same cells.
                if (hotRoom == hotRoom2 && hotRoom == coldRoom && coldRoom == coldRoom2 && !hotRoom.UsesOutdoorTemperature)
                {
                    GenDraw.DrawFieldEdges(hotRoom.Cells.ToList(), new Color(1f, 0.7f, 0f, 0.5f));
                    GenDraw.DrawFieldEdges(hotRoom2.Cells.ToList(), new Color(1f, 0.7f, 0f, 0.5f));
                    return;
                }
                // Hot and cold rooms are each outlined only when both of their cells are indoors;
                // outdoor groups are never highlighted.
                if (!hotRoom.UsesOutdoorTemperature && !hotRoom2.UsesOutdoorTemperature)
                {
                    GenDraw.DrawFieldEdges(hotRoom.Cells.ToList(), GenTemperature.ColorRoomHot);
                    GenDraw.DrawFieldEdges(hotRoom2.Cells.ToList(), GenTemperature.ColorRoomHot);
                }
                if (!coldRoom.UsesOutdoorTemperature && !coldRoom2.UsesOutdoorTemperature)
                {
                    GenDraw.DrawFieldEdges(coldRoom.Cells.ToList(), GenTemperature.ColorRoomCold);
                    GenDraw.DrawFieldEdges(coldRoom2.Cells.ToList(), GenTemperature.ColorRoomCold);
                }
            }

        }
        public override AcceptanceReport AllowsPlacing(BuildableDef def, IntVec3 center, Rot4 rot, Map map, Thing thingToIgnore = null, Thing thing = null)
        {
            // Only the cells immediately in front and immediately behind are checked here, and
            // either one being impassable rejects the spot.
            IntVec3 frontCell = center + IntVec3.South.RotatedBy(rot);
            IntVec3 backCell = center + IntVec3.North.RotatedBy(rot);
            if (frontCell.Impassable(map) || backCell.Impassable(map))
            {
                return "MustPlaceCoolerWithFreeSpaces".Translate();
            }
            // Unfinished construction also blocks placement. A frame whose target building is
            // impassable counts the same as a built wall, and the null checks skip frames without
            // a target def.
            Frame frontFrame = frontCell.GetFirstThing<Frame>(map);
            Frame backFrame = backCell.GetFirstThing<Frame>(map);
            if ((frontFrame != null && frontFrame.def.entityDefToBuild != null && frontFrame.def.entityDefToBuild.passability == Traversability.Impassable) || (backFrame != null && backFrame.def.entityDefToBuild != null && backFrame.def.entityDefToBuild.passability == Traversability.Impassable))
            {
                return "MustPlaceCoolerWithFreeSpaces".Translate();
            }
            // Blueprints are checked the same way, so a wall that is only planned in front or
            // behind also rejects placement.
            Blueprint frontBlueprint = frontCell.GetFirstThing<Blueprint>(map);
            Blueprint backBlueprint = backCell.GetFirstThing<Blueprint>(map);
            if ((frontBlueprint != null && frontBlueprint.def.entityDefToBuild != null && frontBlueprint.def.entityDefToBuild.passability == Traversability.Impassable) || (backBlueprint != null && backBlueprint.def.entityDefToBuild != null && backBlueprint.def.entityDefToBuild.passability == Traversability.Impassable))
            {
                return "MustPlaceCoolerWithFreeSpaces".Translate();
            }
            // The bool converts to an accepted AcceptanceReport.
            return true;
        }
    }
}
