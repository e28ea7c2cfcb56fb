/*
 * Names the easing curves as enum values and turns each into the matching four-argument Easing
 * method, returned as an Easing.EasingDelegate. Callers invoke that delegate with start, finish,
 * elapsed time and total time. Adding a curve means adding an enum entry, both Easing overloads
 * and a switch case here, or GetFunc throws for the new value.
 */
using UnityEngine;
using System;

namespace Cydetec
{
    /// <summary>
    /// Names the easing curves so they can be picked by a serialized value.
    /// Linear is 0; every other entry is an In, Out or InOut curve.
    /// </summary>
    public enum EasingFunc
    {
        /// <summary>
        /// Entries after Linear count up from 1 in declaration order, so reordering or inserting
        /// entries changes which curve a stored number maps to.
        /// </summary>
        Linear = 0,
        InExpo,
        OutExpo,
        InOutExpo,
        InBounce,
        OutBounce,
        InOutBounce,
        InBack,
        OutBack,
        InOutBack,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic
    }


    /// <summary>
    /// イージングに使える方法名エナム拡張
    /// </summary>
    public static class EasingFuncExtensions
    {
        /// <summary>
        /// エナムを引数にしてEasingメソッドをデリゲート
        /// </summary>
        public static Easing.EasingDelegate GetFunc(this EasingFunc easing)
        {
            // Each method-group conversion picks the four-argument overload, since only that one
            // matches EasingDelegate's signature.
            switch (easing)
            {
                case EasingFunc.Linear:
                    return Easing.Linear;
                case EasingFunc.InExpo:
                    return Easing.InExpo;
                case EasingFunc.OutExpo:
                    return Easing.OutExpo;
                case EasingFunc.InOutExpo:
                    return Easing.InOutExpo;
                case EasingFunc.InBounce:
                    return Easing.InBounce;
                case EasingFunc.OutBounce:
                    return Easing.OutBounce;
                case EasingFunc.InOutBounce:
                    return Easing.InOutBounce;
                case EasingFunc.InBack:
                    return Easing.InBack;
                case EasingFunc.OutBack:
                    return Easing.OutBack;
                case EasingFunc.InOutBack:
                    return Easing.InOutBack;
                case EasingFunc.InCirc:
                    return Easing.InCirc;
                case EasingFunc.OutCirc:
                    return Easing.OutCirc;
                case EasingFunc.InOutCirc:
                    return Easing.InOutCirc;
                case EasingFunc.InElastic:
                    return Easing.InElastic;
                case EasingFunc.OutElastic:
                    return Easing.OutElastic;
                case EasingFunc.InOutElastic:
                    return Easing.InOutElastic;

                // A value outside the declared entries, such as an integer 16 cast to EasingFunc,
                // throws ArgumentException.
                default:
                    throw new ArgumentException();
            }
        }
    }
}
