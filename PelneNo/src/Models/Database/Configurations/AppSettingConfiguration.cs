/*
 * Maps AppSetting to the appSetting table as one row per setting, found by its key.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace PelneNo.Models.Database.Configurations
{
    internal sealed class AppSettingConfiguration : IEntityTypeConfiguration<AppSetting>
    {

        public void Configure(EntityTypeBuilder<AppSetting> builder)
        {
            // As the primary key, each setting key can appear only once; keys hold up to 100 and
            // values up to 200 characters, and neither may be null.
            builder.ToTable("appSetting")
                .HasKey(c => c.Key);

            builder.Property(c => c.Key)
                .HasColumnName("settingKey")
                .HasMaxLength(100)
                .IsRequired();

            builder.Property(c => c.Value)
                .HasColumnName("settingValue")
                .HasMaxLength(200)
                .IsRequired();
        }
    }

}
