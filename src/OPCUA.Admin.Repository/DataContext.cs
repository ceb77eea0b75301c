/*
 * Entity Framework Core context over a SQL Server database, exposing one set per mapped entity:
 * WinJALRATO plan and lookup tables, agent and plan work and status tables, OPC node tables,
 * conditions, and audit rows with their details. OnModelCreating applies one configuration class
 * per entity, which sets table and column names, keys and relationships. OnConfiguring runs only
 * when the context was built without options; it then reads the connection string from
 * appsettings.json.
 */
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Repository.Configurations.OPCUAConfigurations;
using OPCUA.Admin.Repository.Configurations.JalratoAudit;
using OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations;
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Repository
{
    public class DataContext : DbContext
    {
        /// <summary>
        /// These sets read the WinJALRATO tables through the column renames in their configuration
        /// classes.
        /// </summary>
        public DbSet<CollectionPlan> CollectionPlans { get; set; }
        public DbSet<CollectionPlanFolder> CollectionPlanFolders { get; set; }
        public DbSet<Variable> Variables { get; set; }
        public DbSet<OPCUA.Admin.Model.WinJALRATO.Attribute> Attributes { get; set; }
        public DbSet<Tag> Tags { get; set; }
        public DbSet<CollectionPlanStep> CollectionPlanSteps { get; set; }
        public DbSet<CollectionPlanTag> CollectionPlanTags { get; set; }


        /// <summary>
        /// These sets cover the agent, work, status, OPC node and condition entities.
        /// </summary>
        public DbSet<CollectionPlanStatus> CollectionPlansStatus { get; set; }
        public DbSet<Agent> Agents { get; set; }
        public DbSet<CollectionPlanWork> CollectionPlansWork { get; set; }
        public DbSet<NodeOpc> NodesOpc { get; set; }
        public DbSet<ElementNode> ElementsNode { get; set; }
        public DbSet<ElemetValueType> ElemetsValuesType { get; set; }

        public DbSet<Condition> Conditions { get; set; }
        public DbSet<AuditRow> AuditRows { get; set; }
        public DbSet<AuditDetail> AuditDetails { get; set; }
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Each ApplyConfiguration runs that class's Configure on this builder. An entity with
            // a set but no configuration would fall back to EF Core conventions for its table name
            // and key.
            modelBuilder.ApplyConfiguration(new CollectionPlanConfiguration());
            modelBuilder.ApplyConfiguration(new CollectionPlanFolderConfiguration());
            modelBuilder.ApplyConfiguration(new VariableConfiguration());
            modelBuilder.ApplyConfiguration(new AttributeConfiguration());
            modelBuilder.ApplyConfiguration(new TagConfiguration());
            modelBuilder.ApplyConfiguration(new CollectionPlanStepConfiguration());
            modelBuilder.ApplyConfiguration(new CollectionPlanTagConfiguration());

            modelBuilder.ApplyConfiguration(new NodeOpcConfiguration());
            modelBuilder.ApplyConfiguration(new ElementNodeConfiguration());
            modelBuilder.ApplyConfiguration(new ElementValueTypeConfiguration());
            modelBuilder.ApplyConfiguration(new CollectionPlanStatusConfiguration());
            modelBuilder.ApplyConfiguration(new AgentConfiguration());
            modelBuilder.ApplyConfiguration(new CollectionPlanWorkConfiguration());
            modelBuilder.ApplyConfiguration(new ConditionConfiguration());
            modelBuilder.ApplyConfiguration(new AuditRowConfiguration());
            modelBuilder.ApplyConfiguration(new AuditDetailConfiguration());

        }


        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // IsConfigured is true when a provider was already set, for example through options
            // passed in from dependency injection; the JSON file is then never read.
            if (!optionsBuilder.IsConfigured)
            {


                // The file is looked up in the process working directory, not in the assembly
                // folder; with optional set to false, Build throws if it is missing.
                var configuration = new ConfigurationBuilder().SetBasePath(Directory.GetCurrentDirectory())
                    .AddJsonFile("appsettings.json", optional: false, reloadOnChange: false)
                    .Build();

                // GetConnectionString reads the ConnectionStrings:WinJALRATOEntities entry.
                optionsBuilder.UseSqlServer(configuration.GetConnectionString("WinJALRATOEntities"));
            }
        }
    }
}
