/*
 * Wraps LiteDB: EzDB owns one LiteDatabase, replaced on each Open, and OpenTable hands out
 * EzTable<T> objects holding a collection of the database open at that moment. EzTable matches
 * documents by equality on one field and adds get-or-create, replace-by-field and delete-by-field
 * operations.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;

//------------------------------------------------------------------------
// Easier LiteDB
//------------------------------------------------------------------------
namespace tons.ezLiteDB
{
    public class EzDB
    {
        private LiteDatabase myDB;
        /// <summary>
        /// Static, so it is shared by all instances, and each new EzDB resets it; while true, Open
        /// fails without touching myDB.
        /// </summary>
        private static bool _ForceStop;
        private string myFolder;
        private string dbPath;

        public Exception LastException;

        public EzDB()
        {
            myDB = null;
            _ForceStop = false;
            myFolder = Environment.CurrentDirectory;
            dbPath = string.Empty;
        }

        public LiteDatabase dbEntity { get { return myDB; } }

        public LiteDatabase Raw { get { return myDB; } }

        public bool Open(string path, string dbName, string cfgParams, out Exception ex)
        {
            string db = System.IO.Path.Combine(path, dbName);
            return Open(db, cfgParams, out ex);
        }

        /// <summary>
        /// Closes the current database first, so a failed open leaves none. cfgParams is appended
        /// verbatim, so it must be further semicolon-separated settings.
        /// </summary>
        public bool Open(string dbName, string cfgParams, out Exception ex)
        {
            ex = null;

            if (_ForceStop) { return false; }

            if (myDB != null)
            {
                myDB.Dispose();
                myDB = null;
            }

            try
            {
                myDB = new LiteDatabase("Filename =" + dbName + "; Mode=Exclusive;" + cfgParams);
                dbPath = dbName;
            }
            catch (Exception e)
            {
                myDB = null;
                ex = e;
                return false;
            }

            if (myDB == null) { return false; }
            return true;
        }

        /// <summary>
        /// Closes as a fallback and swallows any exception.
        /// </summary>
        ~EzDB()
        {
            try { Close(); }
            catch (Exception) { }
        }

        public void Close()
        {
            myDB?.Dispose();
            myDB = null;
        }

        /// <summary>
        /// Returns null and records LastException on failure, including when no database is open.
        /// </summary>
        public EzTable<T> OpenTable<T>(string name)
        {
            try
            {
                return new EzTable<T>((LiteCollection<T>)myDB.GetCollection<T>(name, BsonAutoId.ObjectId));
            }
            catch (Exception e)
            {
                LastException = e;
                return null;
            }
        }
    }

    public class EzNameObjectPair
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public object Value { get; set; }

        public EzNameObjectPair() { }
    }

    public class EzTable<T>
    {
        private LiteCollection<T> _table;

        public EzTable(LiteCollection<T> collection)
        {
            _table = collection;
        }

        public LiteCollection<T> Raw { get { return _table; } }

        public int Count { get { return _table.Count(); } }

        /// <summary>
        /// With no match, defaultVal is returned and, if CreateOne and non-null, also inserted, so
        /// the next call finds it.
        /// </summary>
        public T Get(string fieldName,string nameVal, T defaultVal, bool CreateOne = true)
        {
            T found = _table.FindOne(Query.EQ(fieldName,nameVal));

            if (found == null)
            {
                if ((CreateOne) && (defaultVal != null))
                {
                    _table.Insert(defaultVal);
                }
                return defaultVal;
            }
            else
            {
                return found;
            }
        }

        /// <summary>
        /// Also reports in count how many documents match; the first is returned.
        /// </summary>
        public T Get(string fieldName, string nameVal, T defaultVal,out int count, bool CreateOne = true)
        {
            var matches = _table.Find(Query.EQ(fieldName, nameVal),0,int.MaxValue); 
            count = matches.Count();
            if (count == 0)
            {
                if ((CreateOne) && (defaultVal != null))
                {
                    _table.Insert(defaultVal);
                }
                return defaultVal;
            }
            else
            {
                return matches.First();
            }
        }

        public IEnumerable<T> FindAll()
        {
            return _table.FindAll();
        }

        public T FindById(BsonValue id)
        {
            return _table.FindById(id);
        }

        public IEnumerable<T> Find(string fieldName, string nameVal)
        {
            return _table.Find(Query.EQ(fieldName, nameVal), 0, int.MaxValue);
        }

        public IEnumerable<T> Find(BsonExpression query)
        {
            return _table.Find(query, 0,int.MaxValue);
        }

        /// <summary>
        /// A single expression is used as is, several are combined with And, and an empty list
        /// gives null.
        /// </summary>
        public IEnumerable<T> Find(List<BsonExpression> lst)
        {
            if (lst.Count > 0)
            {
                var query = (lst.Count == 1) ? (lst.First()) : (Query.And(lst.ToArray()));
                return _table.Find(query, 0, int.MaxValue);
            }
            return null;
        }
        /// <summary>
        /// Replaces the first match with data under that match's _id, read by mapping it back to
        /// BSON; with no match, data is upserted as a new document.
        /// </summary>
        public bool Set(string fieldName, string nameVal, T data)
        {
            var result = _table.FindOne(Query.EQ(fieldName, nameVal));
            if (result != null) { return _table.Upsert(BsonMapper.Global.ToDocument(result)["_id"], data); }
            return _table.Upsert(data);
        }

        /// <summary>
        /// Deletes every match and returns how many; 0 when none match.
        /// </summary>
        public int Delete(string fieldName, string nameVal)
        {
            T found = _table.FindOne(Query.EQ(fieldName, nameVal));
            if (found == null) { return 0; }
            return _table.DeleteMany(Query.EQ(fieldName, nameVal));
        }
    }
}
