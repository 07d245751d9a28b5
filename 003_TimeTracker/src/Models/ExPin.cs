using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace TimeTracker.Models
{
    /// <summary>A map pin for one clock event, with the events grouped under it.</summary>
    public class ExPin : Pin
    {
    }
}
