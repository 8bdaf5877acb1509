/*
 * Pooled record of one touch on a location, holding positions, touch and cell ids, and phase. Pop
 * takes an instance from a shared static stack, or creates one when the stack is empty. Dispose
 * resets the instance and pushes it back, so a disposed instance must not be used afterwards.
 * Equality and hashing use the same four fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PiratesCity
{
    /// <summary>
    /// Таскание пальцем или улавливание пальца.
    /// </summary>
    public class LocationTouchResult
    {
        /// <summary>
        /// Static, so every caller shares one free list; capacity 4 only presizes the stack, which
        /// grows as needed.
        /// </summary>
        private static readonly Stack<LocationTouchResult> Pool = new Stack<LocationTouchResult>(4);

        /// <summary>
        /// Локальная позищия нажатия в логических координатах.
        /// </summary>
        public Vector3 LocalPosition;

        /// <summary>
        /// Глобальная позиция нажатия в логических координатах.
        /// </summary>
        public Vector3 GlobalPosition;

        /// <summary>
        /// Идентификатор касания
        /// </summary>
        public int TouchId;

        /// <summary>
        /// Идентификатор ячейки
        /// </summary>
        public int CellId;

        /// <summary>
        /// Состояние нажатия
        /// </summary>
        public TouchPhase Phase;
         
        /// <summary>
        /// Позиция нажатия на экране
        /// </summary>
        public Vector3 ScreenPosition;

        public static LocationTouchResult Pop()
        {
            if (Pool.Count == 0)
                return new LocationTouchResult();

            return Pool.Pop();
        }

        public LocationTouchResult Set(PointF localPosition, PointF globalPosition)
        {

            return this;
        }

        public LocationTouchResult Set(PointF globalPosition)
        { 
            return this;
        }

        public void Dispose()
        {
            // Resets GlobalPosition, TouchId, Phase and ScreenPosition, while LocalPosition and
            // CellId keep their values, so an instance reused through Pop carries them until they
            // are overwritten.
            GlobalPosition = new Vector3(0, 0, 0);
            TouchId = 0;
            Phase = TouchPhase.Began;
            ScreenPosition = new Vector3(0, 0, 0);
            Pool.Push(this);
        }



        #region Methods

        public override bool Equals(object obj)
        {
           
            if (ReferenceEquals(null, obj)) return false;
            return obj is LocationTouchResult && Equals((LocationTouchResult) obj);
        }

        public bool Equals(LocationTouchResult other)
        {
            return TouchId == other.TouchId && Phase == other.Phase
                && GlobalPosition == other.GlobalPosition && ScreenPosition == other.ScreenPosition;
        }

        /// <summary>
        /// Folds in the fields that Equals compares by multiplying by 397 and XOR-ing each one;
        /// unchecked lets the products wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ GlobalPosition.GetHashCode();
                hashCode = (hashCode*397) ^ TouchId;
                hashCode = (hashCode*397) ^ (int) Phase;
                hashCode = (hashCode*397) ^ ScreenPosition.GetHashCode();
                return hashCode;
            }
        }

        #endregion
    }
}
