/*
 * Backs a dialog that sets an old plan set beside a new one and records which of them the user
 * keeps. The read-only properties re-read the two Plaene objects on every get: the description,
 * the file date, the number of plans, and the sums of target and remaining pieces over each plan
 * list. Each of the three commands stores a numeric choice in the dialog result and then closes
 * the window.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class DoublePlansDialogViewModel : BaseViewModel
    {
        #region Properties
        public ICommand CommandNewPlan { get; set; }
        public ICommand CommandOldPlan { get; set; }
        public ICommand CommandBothPlans { get; set; }

        /// <summary>
        /// The title is shown as the window title; the info argument is accepted but not stored.
        /// </summary>
        public DoublePlansDialogViewModel(Plaene pInfoOld, Plaene pInfoNew, string title, string info)
        {
            Title = title;
            PlanInfoOld = pInfoOld;
            PlanInfoNew = pInfoNew;
        }
        #endregion

        /// <summary>
        /// Public fields set only by the constructor. Every derived property dereferences them and
        /// their Info or PlanList, so a null plan set makes those getters throw.
        /// </summary>
        public Plaene PlanInfoOld;
        public Plaene PlanInfoNew;
        public string DescriptionOld;
        public string DescriptionNew;

        /// <summary>
        /// 0 until a command runs, then 1 for the new plan, 2 for the old plan and 3 for both. The
        /// setter raises no change notification.
        /// </summary>
        private int _dialogResult;
        public int DialogResult
        {
            get { return _dialogResult;}
            set { _dialogResult = value;}
        }

        public string PlanOrderNumberOld
        {
            get {
                  
                
                return PlanInfoOld.Info.Description; }
        }

        public string PlanOrderNumberNew
        {
            get { return PlanInfoNew.Info.Description; }
        }

        /// <summary>
        /// Adds up SollStueck over every plan in the old list on each read, with no caching. For
        /// example, plans with 10 and 5 pieces give 15, and an empty list gives 0.
        /// </summary>
        public int PlanCountOriginalOld
        {
            get
            {
                int anzahl = 0;
                foreach(IPlan iplan in PlanInfoOld.PlanList)
                {
                    anzahl += iplan.Plattendaten.SollStueck;
                }

                return anzahl;

            }
        }

        public int PlanCountOriginalNew
        {
            get
            {
                int anzahl = 0;
                foreach (IPlan iplan in PlanInfoNew.PlanList)
                {
                    anzahl += iplan.Plattendaten.SollStueck;
                }

                return anzahl;

            }
        }

        /// <summary>
        /// Same summing pattern, but over Reststueck. For example, remaining counts of 4 and 0 give
        /// 4.
        /// </summary>
        public int PlanCountRemainingOld
        {
            get
            {
                int anzahl = 0;
                foreach(IPlan iplan in PlanInfoOld.PlanList)
                {
                    anzahl += iplan.Plattendaten.Reststueck;
                }

                return anzahl;

            }
        }

        public int PlanCountRemainingNew
        {
            get
            {
                int anzahl = 0;
                foreach (IPlan iplan in PlanInfoNew.PlanList)
                {
                    anzahl += iplan.Plattendaten.Reststueck;
                }

                return anzahl;

            }
        }

        public string DateOfFileOld
        {
            get {
                return  PlanInfoOld.Info.FileDate;
                 }
        }
        public string DateOfFileNew
        {
            get
            {
                return  PlanInfoNew.Info.FileDate;
            }
        }

        /// <summary>
        /// Counts plans, not pieces: two plans of 10 pieces each give 2 here and 20 in
        /// PlanCountOriginalOld.
        /// </summary>
        public int TotalPlansInFileOld
        {
            get
            {
                return PlanInfoOld.PlanList.Count;
            }
        }

        public int TotalPlansInFileNew
        {
            get
            {
                return PlanInfoNew.PlanList.Count;
            }

        }


        #region Commands
        /// <summary>
        /// The base initialisation runs first. The three commands can always execute.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandNewPlan = new RelayCommand(OnCommandNewPlan, () => true);
            CommandOldPlan = new RelayCommand(OnCommandOldPlan, () => true);
            CommandBothPlans = new RelayCommand(OnCommandBothPlans, () => true);
        }
        #endregion

        private void OnCommandNewPlan()
        {
            
            // Writes the backing field directly, so the property setter is bypassed before the
            // window closes.
            _dialogResult = 1;
            OnWindowClose();
        }

        private void OnCommandOldPlan()
        {
            _dialogResult = 2;
            OnWindowClose();
        }

        private void OnCommandBothPlans()
        {

            _dialogResult = 3;
            OnWindowClose();
        }
    }
}
