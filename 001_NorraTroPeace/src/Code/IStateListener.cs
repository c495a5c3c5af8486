using System;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.Code
{
    public interface IStateListener
    {
        event EventHandler<bool> StateChanged;

        event EventHandler<Results> RequestAudioFocus;

        (bool obj, string msg) RequestAudioGain();
    }
}
