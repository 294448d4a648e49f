/*
 * Callback signature taking the TimerLoopTask that raised it plus an untyped argument.
 */
using System.ComponentModel;

namespace QUAVADOR.DotNetUtils.Component
{
    public delegate void LoopTaskCallback(TimerLoopTask sender, object args);
}
