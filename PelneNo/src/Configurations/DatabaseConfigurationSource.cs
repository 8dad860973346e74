using Microsoft.EntityFrameworkCore;

namespace PelneNo.Configurations;

/// <summary>
/// An EntityFramework database source for IConfiguration.
/// </summary>
public class DatabaseConfigurationSource : IConfigurationSource
{
    /// <summary>
    /// Gets or sets an action to configure the <see cref="DbContext" /> for Entity Framework.
    /// </summary>
    public required Action<DbContextOptionsBuilder> OptionsAction { get; init; }

    /// <summary>
    /// Builds the <see cref="DatabaseConfigurationProvider"/> for this source.
    /// </summary>
    /// <param name="builder">The <see cref="IConfigurationBuilder"/>.</param>
    /// <returns>An instance of <see cref="DatabaseConfigurationProvider"/></returns>
    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        // A new provider is built every time the configuration is built. Each one loads from the
        // database again.
        return new DatabaseConfigurationProvider(this);
    }
}
