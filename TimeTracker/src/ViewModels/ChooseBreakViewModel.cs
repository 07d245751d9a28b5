using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeTracker.API;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>The firm's breaks to choose from (ChooseBreakView); the chosen one starts on the break screen.</summary>
    public class ChooseBreakViewModel : BaseViewModel
    {
        public List<BreakRuleSettings> Breaks { get; private set; } = new List<BreakRuleSettings>();
        public bool HasBreaks => Breaks.Count > 0;
        public bool HasItems => HasBreaks;

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            Breaks = _dataService.GetBreakRules().OrderBy(x => x.BreakRuleName).ToList();
            if (HasBreaks)
                Breaks.Last().HideDeliver = true;
            Refresh();
        }

        /// <summary>The Choose button of a break (its binding context) was tapped.</summary>
        public Task OnChooseButtonClick(BindableObject source)
        {
            if (!(source?.BindingContext is BreakRuleSettings rule))
                return Task.CompletedTask;
            return _navigationService.For<BreakViewModel>().WithParam(x => x.ChoosedBreack, rule).Navigate(true);
        }
    }
}
