/*
 * Heap elements are comparable with each other and store their own slot index in the heap.
 */
using System;

public interface IHeapItem<T> : IComparable<T>
{
    int heapIndex { get; set; }
}
