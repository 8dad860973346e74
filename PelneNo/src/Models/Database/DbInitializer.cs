/*
 * Creates the order-placement database if missing and seeds default instruments and settings. Each
 * table is seeded only when empty, so existing rows are never overwritten and a partly filled
 * table stays as is.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Models.Database;

public static class DbInitializer
{
    public static void Initialize(
        OrderPlacementDbContext orderPlacementDbContext,
        ECommerceDbContext eCommerceDbContext)
    {
        // EnsureCreated builds the schema from the model only when the database is absent and does
        // not apply migrations.
        orderPlacementDbContext.Database.EnsureCreated();

        if (!orderPlacementDbContext.Instrument.Any())
        {
            // TXF and MXF each list both roots as tradable, while NQ lists only itself.
            orderPlacementDbContext.Instrument.Add(new Instrument { SymbolRoot = "TXF", TradableSymbolRoots = ["MXF", "TXF"] });
            orderPlacementDbContext.Instrument.Add(new Instrument { SymbolRoot = "MXF", TradableSymbolRoots = ["TXF", "MXF"] });
            orderPlacementDbContext.Instrument.Add(new Instrument { SymbolRoot = "NQ", TradableSymbolRoots = ["NQ"] });
            orderPlacementDbContext.SaveChanges();
        }

        if (!orderPlacementDbContext.AppSetting.Any())
        {
            // Keys use colon-separated section paths and every value is stored as a string.
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:MaxOrderMultiplier", Value = "3" });
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:MinOrderMultiplier", Value = "-3" });
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:MaxDailyOrderLimit", Value = "20" });
            // Mode 1, Daily per the UpdateDeactivateCronJobSettingsDto messages, with hour 5 and
            // minute 30 seeds a 05:30 run.
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:DeactivateCronJob:Mode", Value = "1" });
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:DeactivateCronJob:DayOfWeek", Value = "6" });
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:DeactivateCronJob:DayOfMonth", Value = "1" });
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:DeactivateCronJob:Hour", Value = "5" });
            orderPlacementDbContext.AppSetting.Add(new AppSetting { Key = "ClientOrderSettings:DeactivateCronJob:Minute", Value = "30" });
            orderPlacementDbContext.SaveChanges();
        }
    }
}
