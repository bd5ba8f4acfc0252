/*
 * A delegate type that receives a MessageBuffer callback, and a two-value read mode enum.
 */
using System;

namespace App
{
    public delegate void ResultCallback(Action<MessageBuffer> callback);

    public enum ReadMode
    {
        Buffered,

        Direct
    }
}
