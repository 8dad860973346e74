/*
 * Groups one request's repositories over two contexts: eight over OrderPlacementDbContext and
 * StrategySubscriptionRepository over ECommerceDbContext. SaveChangesAsync and the transaction
 * methods act only on the order-placement context, so changes tracked on the e-commerce context
 * are not written by this class. A transaction from BeginTransactionAsync stays open until
 * CommitTransactionAsync or RollBackTransactionAsync, each of which disposes it and clears the
 * field.
 */
using System.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using PelneNo.Models.Database;
using PelneNo.Repositories;

namespace PelneNo.UoW;

/// <summary>
/// One request's repositories over one OrderPlacementDbContext and one ECommerceDbContext.
/// Changes are written only by SaveChangesAsync.
/// </summary>
public sealed class UnitOfWork(OrderPlacementDbContext orderPlacementDbContext, ECommerceDbContext eCommerceDbContext)
{
    /// <summary>
    /// Null while no transaction is open, which makes commit and rollback do nothing.
    /// </summary>
    private IDbContextTransaction? _transaction;

    public AppSettingRepository AppSettingRepository { get; } = new(orderPlacementDbContext);
    public ClientRepository ClientRepository { get; } = new(orderPlacementDbContext);
    public InstrumentRepository InstrumentRepository { get; } = new(orderPlacementDbContext);
    public TradingConditionRepository TradingConditionRepository { get; } = new(orderPlacementDbContext);
    public TradingSignalRepository TradingSignalRepository { get; } = new(orderPlacementDbContext);
    public OrderLogRepository OrderLogRepository { get; } = new(orderPlacementDbContext);
    public ExecutionLogRepository ExecutionLogRepository { get; } = new(orderPlacementDbContext);
    public ConditionExpiryNotificationRepository ConditionExpiryNotificationRepository { get; } = new(orderPlacementDbContext);
    public StrategySubscriptionRepository StrategySubscriptionRepository { get; } = new(eCommerceDbContext);

    /// <summary>
    /// True when at least one row was written.
    /// </summary>
    public async Task<bool> SaveChangesAsync() => await orderPlacementDbContext.SaveChangesAsync() > 0;

    /// <summary>
    /// After this call, SaveChangesAsync writes inside the transaction until it is committed or
    /// rolled back.
    /// </summary>
    public async Task BeginTransactionAsync(IsolationLevel isolationLevel)
        => _transaction = await orderPlacementDbContext.Database.BeginTransactionAsync(isolationLevel);

    public async Task CommitTransactionAsync()
    {
        if (_transaction is null) return;
        // The field is cleared after disposal, so a second commit returns at the null check
        // instead of using a disposed transaction.
        await _transaction.CommitAsync();
        await _transaction.DisposeAsync();
        _transaction = null;
    }

    public async Task RollBackTransactionAsync()
    {
        // Same order as commit: roll back, dispose, then clear, so a repeated call does nothing.
        if (_transaction is null) return;
        await _transaction.RollbackAsync();
        await _transaction.DisposeAsync();
        _transaction = null;
    }
}
