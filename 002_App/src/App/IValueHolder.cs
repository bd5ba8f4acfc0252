/*
 * Declares a read-write Value2 of type T with Subscribe, Reset and Refresh operations.
 */
using System;

namespace App
{
    public interface IValueHolder<T>
    {
        T Value2
        {
            get;
            set;
        }

        void Subscribe(Action callback);

        void Reset();

        void Refresh();
    }
}
