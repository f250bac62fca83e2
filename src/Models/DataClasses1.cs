using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace term.Models {
    public class DataClasses1DataContext : DataContext {
        /// <summary>
        /// A missing termConnectionString entry makes the indexer return null, so reading
        /// ConnectionString then throws NullReferenceException.
        /// </summary>
        public DataClasses1DataContext() : base(new SqlServerOnSqlite(ConfigurationManager.ConnectionStrings["termConnectionString"].ConnectionString)) {
        }
        public Table<User> Users { get { return GetTable<User>(); } }
        public Table<Item> Items { get { return GetTable<Item>(); } }
        public Table<FeedBack> FeedBacks { get { return GetTable<FeedBack>(); } }
    }
    [Table(Name = "Users")]
    public class User {
        /// <summary>
        /// The database generates Id, and after an insert SubmitChanges fills it from the new row,
        /// so a new item can leave it at 0.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public string Name { get; set; }
        [Column] public string UserName { get; set; }
        [Column] public string Password { get; set; }
        [Column] public string Email { get; set; }
        [Column] public int status { get; set; }
    }
    [Table(Name = "Items")]
    public class Item {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public string Name { get; set; }
        [Column] public int Price { get; set; }
        [Column] public int Type { get; set; }
        [Column] public string Picture { get; set; }
    }
    [Table(Name = "FeedBacks")]
    public class FeedBack {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public string Name { get; set; }
        [Column] public string Comment { get; set; }
    }
}
