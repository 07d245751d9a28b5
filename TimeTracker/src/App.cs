using AutoMapper;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.API;
using TimeTracker.Models;
using TimeTracker.Models.CachedData;

namespace TimeTracker
{
    public partial class App : FormsApplication
    {
        /// <summary>Which product this build is: it picks the service addresses and client ids.</summary>
        public static BuildModel Build { get; set; } = BuildModel.TT;

        /// <summary>Several timers at once (the 'Pro' plan); without it breaks are time entries.</summary>
        public static bool EnableMultiTimers { get; set; }

        /// <summary>Turns time entries cached by older versions into current ones; copies client projects.</summary>
        public static IMapper Mapper { get; } =
            new MapperConfiguration(cfg => { cfg.CreateMap<CachedTimeEntry, TimeEntry>(); cfg.CreateMap<ClientProject, ClientProject>(); }).CreateMapper();
    }
}
