/*
 * Exposes summary figures for a loaded plan set: its description and the summed target and
 * remaining piece counts over all plans, each recomputed on every read. Assigning LoadedPlans
 * raises one change notification so bound views refresh all figures together.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using System.ComponentModel;

namespace Soldetia.PC7000.Service
{
    public class PlanFileInfo : IPlanFileInfo, INotifyPropertyChanged
    {
        private IPlaene _loadedPlans;

        public string PlanOrderNumber
        {
            get
            {
                if (_loadedPlans == null)
                    return "";
                return _loadedPlans.Info.Description;
            }
        }

        public int PlanCountOriginal
        {
            get
            {
                if (_loadedPlans == null)
                    return 0;
                var count = 0;
                // Sums SollStueck over every plan; for example, two plans with 3 and 5 give 8.
                foreach (var plan in _loadedPlans.PlanList)
                {
                    count += plan.Plattendaten.SollStueck;
                }
                return count;
            }
        }
      
        public int PlanCountRemaining
        {
            get
            {
                if (_loadedPlans == null)
                    return 0;
                var count = 0;
                // Same walk as PlanCountOriginal but over Reststueck; nothing is cached, so each
                // read reflects the plans' current counts.
                foreach (var plan in _loadedPlans.PlanList)
                {
                    count += plan.Plattendaten.Reststueck;
                }
                return count;
            }
        }

        public string DateOfFile
        {
            get
            {
                return "";
            }
        }
        public int TotalPlansInFile
        {
            get
            {
                return 0;
            }
        }


        public IPlaene LoadedPlans 
        { 
            get => _loadedPlans; 
            // An empty property name tells listeners that all properties may have changed, since
            // every derived value reads this field.
            set { _loadedPlans = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
