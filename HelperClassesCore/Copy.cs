using System;
using System.Reflection;

namespace HelperClassesCore
{
    public static class Copy
    {
        /// <summary>
        /// Copies each writable property of the target type that has a same-named property on the
        /// source, using the runtime types of both objects, so a null CopyFrom or CopyTo throws at
        /// the first GetType call.
        /// </summary>
        public static void CopyCommonProperties<T, U>
        (T CopyFrom, ref U CopyTo)
        {
            PropertyInfo[] targetProperties = CopyTo.GetType().GetProperties();

            foreach (PropertyInfo prop in targetProperties)
            {
                if (CopyFrom.GetType().GetProperty(prop.Name) != null && prop.CanWrite)
                {
                    object value = CopyFrom.GetType().GetProperty(prop.Name).GetValue(CopyFrom, null);

                    // Only string sources are converted; any other source value is assigned as-is
                    // and throws if the types differ.
                    if (CopyFrom.GetType().GetProperty(prop.Name).PropertyType == typeof(string))
                    {
                        Type type = CopyTo.GetType().GetProperty(prop.Name).PropertyType;
                        switch (Type.GetTypeCode(type))
                        {
                            case TypeCode.Boolean:
                                // Convert.ToBoolean on a string accepts only "True" or "False" in
                                // any case, and a null string gives false.
                                CopyTo.GetType().GetProperty(prop.Name).SetValue(CopyTo, Convert.ToBoolean(value), null);
                                break;
                            case TypeCode.DateTime:
                                // A null string becomes DateTime.MinValue; text that does not
                                // parse throws FormatException.
                                CopyTo.GetType().GetProperty(prop.Name).SetValue(CopyTo, Convert.ToDateTime(value), null);
                                break;
                            case TypeCode.Object:
                                if (type == typeof(Guid))
                                {
                                    // A null source value throws here because ToString is called
                                    // on it.
                                    CopyTo.GetType().GetProperty(prop.Name).SetValue(CopyTo, Guid.Parse(value.ToString()), null);
                                }
                                else
                                {
                                    CopyTo.GetType().GetProperty(prop.Name).SetValue(CopyTo, value, null);
                                }
                                break;
                            default:
                                CopyTo.GetType().GetProperty(prop.Name).SetValue(CopyTo, value, null);
                                break;
                        }
                    }
                    else
                        CopyTo.GetType().GetProperty(prop.Name).SetValue(CopyTo, value, null);
                }
            }
        }
        /// <summary>
        /// Deep copy through properties only, a list's or dictionary's entries included, which
        /// requires a public parameterless constructor on every cloned type; fields without
        /// properties are not copied, and a reference cycle recurses until the stack overflows.
        /// </summary>
        public static object CloneObject(object opSource)
        {
            //grab the type and create a new instance of that type
            Type sourceType = opSource.GetType();
            // Throws when the type has no public parameterless constructor.
            object objTarget = System.Activator.CreateInstance(sourceType);

            //grab all properties available and get them
            System.Reflection.PropertyInfo[] propertyInfo
            = sourceType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (System.Reflection.PropertyInfo item in propertyInfo)
            {
                //make sure we can write to this; an indexer's entries are copied below
                if (item.CanWrite && item.GetIndexParameters().Length == 0)
                {
                    //check to see if this is a value and not a reference
                    if (item.PropertyType.IsValueType || item.PropertyType.IsEnum || item.PropertyType.Equals(typeof(System.String)))
                    {
                        //simply set the value
                        item.SetValue(objTarget, item.GetValue(opSource, null), null);
                    }
                    else
                    {
                        object objPropertyValue = item.GetValue(opSource, null);

                        //check to make sure it's not null
                        if (objPropertyValue == null)
                        {
                            item.SetValue(objTarget, null, null);
                        }
                        else
                        {
                            //this all just copies the child object
                            item.SetValue(objTarget, CloneObject(objPropertyValue), null);
                        }
                    }
                }
            }

            //a list or dictionary holds its entries behind its indexer, so copy them one by one
            if (opSource is System.Collections.IDictionary dictionary)
            {
                foreach (System.Collections.DictionaryEntry entry in dictionary)
                    ((System.Collections.IDictionary)objTarget).Add(entry.Key, CloneEntry(entry.Value));
            }
            else if (opSource is System.Collections.IList list)
            {
                foreach (object entry in list)
                    ((System.Collections.IList)objTarget).Add(CloneEntry(entry));
            }

            return objTarget;

            static object CloneEntry(object entry) => entry == null || entry is string || entry.GetType().IsValueType ? entry : CloneObject(entry);
        }
    }
}
