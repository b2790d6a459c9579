// Stand-in for SubSonic 3's SimpleRepository, which no registry serves: only what Slingshot.Logging
// calls. It reads the table that SubSonicTableNameOverride names through the connection string of
// the given name in the caller's config, mapping its rows with Dapper over MySqlConnector.
using System;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using Dapper;
using MySqlConnector;
using SubSonic.SqlGeneration.Schema;

namespace SubSonic.Repository
{
    public class SimpleRepository
    {
        private readonly string _connectionStringName;

        public SimpleRepository(string connectionStringName)
        {
            _connectionStringName = connectionStringName;
        }

        public IQueryable<T> All<T>() where T : class, new()
        {
            var tableName = (SubSonicTableNameOverrideAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(SubSonicTableNameOverrideAttribute));
            using (var connection = new MySqlConnection(ConfigurationManager.ConnectionStrings[_connectionStringName].ConnectionString))
            {
                return connection.Query<T>("SELECT * FROM " + (tableName == null ? typeof(T).Name : tableName.TableName)).AsQueryable();
            }
        }

        public T Single<T>(Expression<Func<T, bool>> expression) where T : class, new()
        {
            return All<T>().SingleOrDefault(expression);
        }
    }
}

namespace SubSonic.SqlGeneration.Schema
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SubSonicTableNameOverrideAttribute : Attribute
    {
        public string TableName { get; private set; }

        public SubSonicTableNameOverrideAttribute(string tableName)
        {
            TableName = tableName;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicStringLengthAttribute : Attribute
    {
        public int Length { get; private set; }

        public SubSonicStringLengthAttribute(int length)
        {
            Length = length;
        }
    }
}
