/*
 * Copies a User transfer object onto UserEntities records by reflection, matching each public
 * property by name, and stores them through the base repository. Creation looks up by Id and
 * inserts through the overridden Insert, which refuses a second record with the same UserName.
 * Update looks up by UserName and copies values over the stored record. When no name matches, it
 * falls back to creation.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using DatabaseOperationsLinqCore;
using FenveRia.Contracts;


namespace FenveRia.DALCore
{
    public class UserRepository : Repository<UserEntities>
    {
        public UserRepository(DbContext Context) : base(Context)
        {

        }
        /// <summary>
        /// Runs a UserName lookup before the base insert and throws ArgumentException when the name
        /// is already taken.
        /// </summary>
        public override void Insert(UserEntities entity)
        {
            var u = SearchFor(x => x.UserName == entity.UserName).FirstOrDefault();

            if (u == null)
                base.Insert(entity);
            else
                throw new ArgumentException("This user already exists");
        }

        public void CreateFromDataTransferObject(User userObject)
        {
            // If a record with this Id already exists, the method returns without changing or
            // inserting anything.
            var u = SearchFor(x => x.Id == userObject.Id).FirstOrDefault();

            if (u == null)
            {
                u = new UserEntities();
                // A fresh Guid string serves as the key unless the transfer object brings its own
                // non-null Id.
                u.Id = Guid.NewGuid().ToString();
                var properties = userObject.GetType().GetProperties();

                foreach (System.Reflection.PropertyInfo pi in properties)
                {
                    var val = userObject.GetType().GetProperty(pi.Name).GetValue(userObject, null);
                    // Every public property of User must exist on UserEntities with an assignable
                    // type, or this call throws; a null Id keeps the generated one.
                    if (val != null || pi.Name != "Id")
                        u.GetType().GetProperty(pi.Name).SetValue(u, val, null);
                }
                // Calls the overridden Insert, so a duplicate UserName still throws here.
                this.Insert(u);
            }
           
        }
        public void UpdateFromDataTransferObject(User userObject)
        {
            var u = SearchFor(x => x.UserName == userObject.UserName).FirstOrDefault();

            // Without a name match, creation is tried, which does nothing when the Id already
            // belongs to another record.
            if (u != null)
            {
                var properties = userObject.GetType().GetProperties();

                foreach (System.Reflection.PropertyInfo pi in properties)
                {
                    var val = userObject.GetType().GetProperty(pi.Name).GetValue(userObject, null);
                    // Booleans are stored as text, so true becomes "True"; null values are copied
                    // as null. The stored Id stays, as the account is matched by name.
                    if (val != null && val.GetType() == typeof(Boolean))
                    {
                        u.GetType().GetProperty(pi.Name).SetValue(u, val.ToString(), null);
                    }
                    else if (pi.Name != "Id")
                    {
                        u.GetType().GetProperty(pi.Name).SetValue(u, val, null);

                    }
                  
                }
                this.Update(u);
            }
            else
                CreateFromDataTransferObject(userObject);

       
        }
    }
}
