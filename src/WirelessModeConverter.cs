/*
 * Converts the wireless mode feature data between versions 1 and 2 by rebuilding its general
 * values table with or without a RetentionTime column. ConvertData compares the stored version
 * with the target and calls one of two private helpers: PrepareConversionToTwo when upgrading from
 * version 1, and PrepareConversionToOne when downgrading from version 2. Each helper sets the new
 * version number, removes the general values item, and adds a new item under the same name. The
 * new item holds a one-row table built from the first row of the old table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using Utility;

class WirelessModeConverter : IFeatureConversion
{
    /// <summary>
    /// Test, if data in this class can be converted into a specified version
    /// </summary>
    /// <param name="data"> Data which shall be converted</param>
    /// <param name="targetVersion"> Number of version to which shall be converted</param>
    /// <returns> Is conversion possible?</returns>
    public bool ConversionPossible(FeatureData data, int targetVersion)
    {
        // Every version pair is reported as convertible, and ConvertData leaves the data unchanged
        // for any pair it does not handle.
        return true;
    }

    /// <summary>
    /// Converts the actual data into the target version if data version differs from target.
    /// </summary>
    /// <param name="data"> Data which shall be converted</param>
    /// <param name="targetVersion"> Number of version to which shall be converted</param>
    /// <param name="warnings"></param>
    public void ConvertData(FeatureData data, int targetVersion, List<string> warnings)
    {
        // Each call upgrades by at most one step, and only from version 1, which always ends at
        // version 2 even when the target is higher. For example, version 1 with target 3 ends at
        // version 2. Any other source version below the target is left unchanged.
        if (data.FeatureVersion < targetVersion)
        {
            switch (data.FeatureVersion)
            {
                case 1:
                    PrepareConversionToTwo(data);
                    break;
                default:
                    break;
            }
        }
        else if (data.FeatureVersion > targetVersion)
        {
            // Downgrading happens only from version 2. For example, version 3 with target 1 stays
            // unchanged.
            if (data.FeatureVersion == 2 && targetVersion < 2)
            {
                PrepareConversionToOne(data);
            }
        }
    }

    private static void PrepareConversionToTwo(FeatureData data)
    {
        data.FeatureVersion = 2;
        // The old item is read and taken out of the map before its replacement is added under the
        // same name, so the later Add does not meet an existing entry.
        FeatureItemData generalFeatureItemData = data.ItemData[FeatureSet.ActiLumeWirelessMode.GeneralValues];
        data.ItemData.Remove(FeatureSet.ActiLumeWirelessMode.GeneralValues);

        // The new table takes the item's name and has six Int32 columns. Their order must match
        // the order of the values passed to Rows.Add below.
        System.Data.DataTable table = new System.Data.DataTable(FeatureSet.ActiLumeWirelessMode.GeneralValues);
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.HoldTimer, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimer, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimeBackgroundLevel, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.LightStatusOnPowerUp, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.CalibratedSetpoint, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.RetentionTime, typeof(Int32));

        // Only the first row of the old table is copied, so an empty table makes Rows[0] fail and
        // a null cell makes Field<Int32> throw. Version 1 has no RetentionTime, so the new column
        // starts at 0.
        table.Rows.Add(
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.HoldTimer),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.ProlongTimer),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.ProlongTimeBackgroundLevel),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.LightStatusOnPowerUp),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.CalibratedSetpoint),
            0);

        FeatureItemData newFeatureItemData = new FeatureItemData
        {
            ItemName = FeatureSet.ActiLumeWirelessMode.GeneralValues,
            FeatureData = table
        };
        data.ItemData.Add(newFeatureItemData.ItemName, newFeatureItemData);
    }

    private static void PrepareConversionToOne(FeatureData data)
    {
        data.FeatureVersion = 1;
        FeatureItemData generalFeatureItemData = data.ItemData[FeatureSet.ActiLumeWirelessMode.GeneralValues];
        data.ItemData.Remove(FeatureSet.ActiLumeWirelessMode.GeneralValues);

        // This is the same rebuild as the upgrade but with five columns, so RetentionTime is
        // dropped and its value is lost.
        System.Data.DataTable table = new System.Data.DataTable(FeatureSet.ActiLumeWirelessMode.GeneralValues);
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.HoldTimer, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimer, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimeBackgroundLevel, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.LightStatusOnPowerUp, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeWirelessMode.CalibratedSetpoint, typeof(Int32));

        table.Rows.Add(
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.HoldTimer),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.ProlongTimer),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.ProlongTimeBackgroundLevel),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.LightStatusOnPowerUp),
            generalFeatureItemData.FeatureData.Rows[0].Field<Int32>(FeatureSet.ActiLumeWirelessMode.CalibratedSetpoint));

        FeatureItemData newFeatureItemData = new FeatureItemData
        {
            ItemName = FeatureSet.ActiLumeWirelessMode.GeneralValues,
            FeatureData = table
        };
        data.ItemData.Add(newFeatureItemData.ItemName, newFeatureItemData);
    }
}
