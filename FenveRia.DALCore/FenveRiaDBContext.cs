/*
 * Exposes one DbSet per entity table and points EF Core at a SQLite file whose path comes from
 * configuration. Building a context reads the settings in OnConfiguring when the constructor first
 * touches the database.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace FenveRia.DALCore;

public class FenveRiaDBContext : DbContext
{
    public virtual DbSet<CalibrationEntities> CalibrationEntities { get; set; } 
    public virtual DbSet<CalibrationPointEntities> CalibrationPointEntities { get; set; } 
    public virtual DbSet<CompanyEntities> CompanyEntities { get; set; } 
    public virtual DbSet<SensorCalibrationEntities> SensorCalibrationEntities { get; set; } 
    public virtual DbSet<SensorCalibrationPointEntities> SensorCalibrationPointEntities { get; set; } 
    public virtual DbSet<SensorEntities> SensorEntities { get; set; } 
    public virtual DbSet<SiteEntities> SiteEntities { get; set; } 
    public virtual DbSet<UserEntities> UserEntities { get; set; }

    /// <summary>
    /// Creates the tables when the database file lacks them, so a caller needs no setup step.
    /// </summary>
    public FenveRiaDBContext()
    {
        Database.EnsureCreated();
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // appsettings.json must sit in the application's base directory or Build throws; the
        // Development file is optional and, added later, overrides keys of the first.
        var builder = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: false)
            .AddJsonFile("appsettings.Development.json", optional: true);

        var config = builder.Build();
        var dbPath = config["DatabasePath"];
        // Environment variables written as %NAME% in the path are expanded; a missing key becomes
        // empty and is rejected below.
        dbPath = Environment.ExpandEnvironmentVariables(dbPath ?? string.Empty);

        if (string.IsNullOrWhiteSpace(dbPath))
        {
            throw new InvalidOperationException("Database path is not configured.");
        }

        // Pooling=False makes each closed connection release the database file instead of keeping
        // it in a pool.
        var connectionString = $"Data Source={dbPath};Pooling=False;";
        optionsBuilder.UseSqlite(connectionString);
    }

    /// <summary>
    /// Left empty, so the model comes only from the entities' attributes and EF Core conventions.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
