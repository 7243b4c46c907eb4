/*
 * Request progress marker with three values: waiting, reading and done.
 */
using UnityEngine;

namespace HTTP
{
    public enum RequestState
    {
        Waiting,
        Reading,
        Done
    }
}
