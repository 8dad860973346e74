/*
 * Maps ConditionNotificationRecord to the conditionExpiryNotification table, recording which
 * message was sent for which trading condition and when.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace PelneNo.Models.Database.Configurations
{
    internal sealed class ConditionNotificationRecordConfiguration : IEntityTypeConfiguration<ConditionNotificationRecord>
    {
        public void Configure(EntityTypeBuilder<ConditionNotificationRecord> builder)
        {
            // With condition and message as the composite key, each distinct message is stored
            // once per condition, and saving the same pair again collides with the existing row.
            builder.ToTable("conditionExpiryNotification")
                    .HasKey(c => new { c.ConditionId, c.Message });


            builder.Property(c => c.ConditionId)
                .HasColumnName("conditionId")
                .IsRequired();

            builder.Property(c => c.Message)
                .HasColumnName("message")
                .HasMaxLength(200)
                .IsRequired();
            
            builder.Property(c => c.Datetime)
                .HasColumnName("datetime")
                .IsRequired();

            // Restrict blocks deleting a trading condition while records still point at it through
            // ConditionId.
            builder.HasOne(c => c.TradingCondition)
                .WithMany(t => t.ConditionExpiryNotifications)
                .HasForeignKey(c => c.ConditionId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }

}
