using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/*===============================================================================================
    Class     : DatabaseManager
    Purpose   : Manages all databases: initializes them at application startup and provides an 
				interface to retrieve items, assets, etc
===============================================================================================*/

/// <summary>
/// Manages all databases: initializes them at application startup and provides an 
/// interface to retrieve items, assets, etc
/// </summary>
public static class DatabaseManager {
    
    public const string DIR_DATABASES = "Databases"; //Resources/Databases
    public const bool ENCRYPTION_ENABLED = false;

    private static readonly System.Type[] DATABASE_TYPES;
    private static Dictionary<Type, object> databases;
    
	static DatabaseManager() {
		//Get all database types
        DATABASE_TYPES = new System.Type[] {
            typeof(EnergyDatabase),
            typeof(EventDatabase),
            typeof(MutationDatabase),
            typeof(PurchaseDatabase),
            typeof(UpgradeDatabase),
        };
        
		databases = new Dictionary<Type, object>();

		//Instantiate database instance for each
		foreach( Type databaseType in DATABASE_TYPES ) {
            object database = System.Activator.CreateInstance(databaseType);

            // Each database type must derive directly from a generic base whose first type
            // argument is its item type; that argument becomes the lookup key, so two databases
            // for one item type would make Add throw.
            Type dbItemType = databaseType.BaseType.GetGenericArguments()[0];
            databases.Add(dbItemType, database);
            
			//Invoke post creation method
			MethodInfo method = database.GetType().GetMethod("PostDatabaseCreated");
			if( method != null ) {
				method.Invoke(database, null);
			}
		}
    }

    /// <summary>
    /// Empty on purpose: calling it forces the static constructor to run, so every database is
    /// built at a chosen moment rather than on first lookup.
    /// </summary>
    public static void Init() { }

    /// <summary>
    /// Gets the database of specific item type
    /// </summary>
    /// <returns>The database.</returns>
    public static Database<T> GetDatabase<T>() where T : DatabaseItem, new() {
        // Keys are item types, not database types, so callers ask by the item they want, for
        // example GetDatabase<EnergyItem>-style calls.
        if( databases.ContainsKey(typeof(T)) ) {
            return (Database<T>)databases[typeof(T)];
		}

        Debug.LogError(string.Format("DatabaseManager:GetDatabase - No database initialized with type: {0}", typeof(T)));
        return null;
    }

    /// <summary>
    /// Gets the items in a database 
    /// </summary>
    /// <returns>The items.</returns>
    public static List<T> GetItems<T>() where T : DatabaseItem, new() {
        Database<T> database = GetDatabase<T>();
        if( database != null ) {
            // Returns the database's own list, so changes made by the caller are seen by every
            // other caller.
            return GetDatabase<T>().items;
		} else {
            Debug.LogError(string.Format("DatabaseManager:GetItems - No database for item type: {0}", typeof(T)));
            return null;
        }
    }

    /// <summary>
    /// Gets an item by its properties 
    /// </summary>
    /// <returns>The item by predicate.</returns>
    /// <param name="predicate">Predicate.</param>
    public static T GetItemByPredicate<T>(Predicate<T> predicate) where T : DatabaseItem, new() {
        var items = GetItems<T>();
        if(items != null) {
            // Find returns default(T), which is null here, when nothing matches, the same as when
            // the database is missing.
            return items.Find(predicate);
        } else {
            Debug.LogError(string.Format("DatabaseManager:GetItemsByPredicate - Can't find database of {0} or database has not been initiliazed.", typeof(T)));
            return default(T);
        }
    }
}
