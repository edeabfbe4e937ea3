/*
 * Hands items from producing threads to a consuming thread in first-in, first-out order: Enqueue
 * adds under a shared lock and wakes one waiter, while Consume waits on that lock until the queue
 * is non-empty and then dequeues.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

class ProducerConsumer<T>
{
    private Queue<T> queue = new Queue<T>();

    private readonly object listLock = new object();

    public void Enqueue(T data)
    {
        lock (listLock)
        {
            queue.Enqueue(data);
            Monitor.Pulse(listLock);
        }
    }

    public T Consume()
    {
        T value;
        lock (listLock)
        {
            while (queue.Count == 0) Monitor.Wait(listLock);
            value = queue.Dequeue();

        }
        return value;
    }
}
