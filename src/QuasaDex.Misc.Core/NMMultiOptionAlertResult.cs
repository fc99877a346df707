/*
 * Result of a multi-option alert: holds the chosen option index, with -1 meaning declined.
 */
namespace QuasaDex.Misc.Core
{
    /// <summary>
    /// Entscheidung zu einem Mehrfachauswahl-Dialog in NMAbstractAlertService
    /// </summary> 
    public class NMMultiOptionAlertResult
    {
        public NMMultiOptionAlertResult()
        {
            SelectedOption = -1;
        }

        public NMMultiOptionAlertResult(int selectedOption)
        {
            SelectedOption = selectedOption;
        }

        /// <summary>
        /// Any index other than -1 counts as confirmed, including other negative numbers.
        /// </summary>
        public bool WasConfirmed
        {
            get { return SelectedOption != -1; }
        }

        public int SelectedOption
        {
            get; private set;
        }

        /// <summary>
        /// Alias of SelectedOption that, unlike it, can also be set from outside.
        /// </summary>
        public int SelectedIndex
        {
            get { return SelectedOption; }
            set { SelectedOption = value; }
        }
    }
}
