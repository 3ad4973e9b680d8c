/*
 * Each rare tick while powered, the cooler moves the temperature of the cell one step in front
 * toward its target and pushes a matching heat amount into the cell two steps behind. It then sets
 * the power draw to full if any temperature change happened, or reduced if none did.
 */
using RimWorld;
using UnityEngine;
using Verse;

namespace Industrial_WallCooler
{
    public class Building_WallCooler : Building_TempControl
    {
        /// <summary>
        /// Efficiency falls in a straight line with the hot-minus-cold difference and reaches zero
        /// at 130 degrees.
        /// </summary>
        private const float EfficiencyLossPerDegreeDifference = 1f / 130f;

        public override void TickRare()
        {
            // Returning here leaves PowerOutput and compTempControl.operatingAtHighPower at
            // whatever the last powered tick set.
            if (!compPowerTrader.PowerOn)
            {
                return;
            }
            IntVec3 coldCell = Position + IntVec3.South.RotatedBy(Rotation);
            // The hot cell is two steps along the rotated north direction, so one cell lies
            // between the cooler and the cell that receives the heat.
            IntVec3 hotCell = Position + IntVec3.North.RotatedBy(Rotation) + IntVec3.North.RotatedBy(Rotation);
            bool operatingAtHighPower = false;
            if (!hotCell.Impassable(Map) && !coldCell.Impassable(Map))
            {
                float hotTemperature = hotCell.GetTemperature(Map);
                float coldTemperature = coldCell.GetTemperature(Map);
                float tempDifference = hotTemperature - coldTemperature;
                // The larger of hot minus cold and hot minus 40 is used. For example, hot 90 and
                // cold 80 give 10, but 90 − 40 = 50, so 50 is used.
                if (hotTemperature - 40f > tempDifference)
                {
                    tempDifference = hotTemperature - 40f;
                }
                // A difference of 20 gives 1 − 20/130 ≈ 0.846; a difference of 130 or more goes
                // negative and is clamped to zero below.
                float efficiency = 1f - tempDifference * EfficiencyLossPerDegreeDifference;
                if (efficiency < 0f)
                {
                    efficiency = 0f;
                }
                float energyLimit = compTempControl.Props.energyPerSecond * efficiency * 4.16666651f * 2f;
                float tempChange = GenTemperature.ControlTemperatureTempChange(coldCell, Map, energyLimit, compTempControl.targetTemperature);
                // A change at or near zero counts as idle, so neither cell is touched and the
                // reduced power draw applies.
                operatingAtHighPower = !Mathf.Approximately(tempChange, 0f);
                if (operatingAtHighPower)
                {
                    coldCell.GetRoomGroup(Map).Temperature += tempChange;
                    hotCell.PushHeat(Map, -energyLimit * 2.5E-05f);
                }
            }
            CompProperties_Power props = compPowerTrader.Props;
            if (operatingAtHighPower)
            {
                compPowerTrader.PowerOutput = -props.basePowerConsumption;
            }
            else
            {
                compPowerTrader.PowerOutput = -props.basePowerConsumption * compTempControl.Props.lowPowerConsumptionFactor;
            }
            compTempControl.operatingAtHighPower = operatingAtHighPower;
        }
    }
}
