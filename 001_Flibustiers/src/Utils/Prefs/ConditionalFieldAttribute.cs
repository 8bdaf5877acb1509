/*
 * A Unity PropertyAttribute for fields that records only the name of another field and an optional
 * value to compare against, which defaults to null.
 */
using UnityEngine;
using System;

namespace Utils.Prefs
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class ConditionalFieldAttribute : PropertyAttribute
    {
        public string PropertyToCheck;
        public object CompareValue;
      
        public ConditionalFieldAttribute(string propertyToCheck, object compareValue = null)
        {
            this.PropertyToCheck = propertyToCheck;
            this.CompareValue = compareValue;
        }
    }
}
