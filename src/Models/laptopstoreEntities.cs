/*
 * Defines the EF Core context for the store's SQLite database and the five entity classes mapped
 * to its tables. The connection string comes from the laptopstoreEntities entry of the
 * application's config, read each time a context is configured. Products and categories get
 * explicit keys because pId and catId do not fit EF's Id or type-name-plus-Id key convention,
 * while the other entities rely on Id.
 */
using System;
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace MvcApplication2.Models
{
    public class laptopstoreEntities : DbContext
    {
        public DbSet<product> products { get; set; }
        public DbSet<category> categories { get; set; }
        public DbSet<login> logins { get; set; }
        public DbSet<order> orders { get; set; }
        public DbSet<contact> contacts { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A missing config entry makes the indexer return null, so reading ConnectionString
            // throws NullReferenceException here.
            optionsBuilder.UseSqlite(ConfigurationManager.ConnectionStrings["laptopstoreEntities"].ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<product>().HasKey(x => x.pId);
            modelBuilder.Entity<category>().HasKey(x => x.catId);
        }
    }

    public class product
    {
        public int pId { get; set; }
        public string name { get; set; }
        public string category { get; set; }
        public string price { get; set; }
        public string image { get; set; }
        public string status { get; set; }
        public int rating { get; set; }
        public int ratecount { get; set; }
        public string specification { get; set; }
    }

    public class category
    {
        public int catId { get; set; }
        public string category_name { get; set; }
    }

    public class login
    {
        public int Id { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string email { get; set; }
        /// <summary>
        /// Both sign-up paths store the PasswordHash output here, salt and hash in base64 joined by
        /// a colon.
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// AdminRepositry.signup sets this to admin, while laptoprepositiry.save keeps whatever the
        /// caller supplied.
        /// </summary>
        public string status { get; set; }
    }

    public class order
    {
        public int Id { get; set; }
        public int cid { get; set; }
        public int pid { get; set; }
        public DateTime date { get; set; }
        public string l_price { get; set; }
        public string product_name { get; set; }
        public int qantity { get; set; }
        public string status { get; set; }
        public int amount { get; set; }
    }

    public class contact
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string comments { get; set; }
    }
}
