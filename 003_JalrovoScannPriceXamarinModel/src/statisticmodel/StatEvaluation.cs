/*
 * Records one store evaluation as a statistic: six integer scores and three text answers, each
 * with a matching Question property holding the wording asked, plus the user, date and age fields
 * of StatUser.
 */
namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One store evaluation, each score beside the question it answers; FoundEverything is "S" or "N".
    /// </summary>
    public class StatEvaluation : StatUser
    {
        public int AttendanceBakery { get; set; }
        public int AttendanceButchery { get; set; }
        public int AttendanceCashier { get; set; }
        public int CleaningOrganization { get; set; }
        public int GeneralEvaluation { get; set; }
        public int StoreStructure { get; set; }
        public string Observation { get; set; }
        public string ProductNotFound { get; set; }
        public string FoundEverything { get; set; }
        /// <summary>
        /// Each question is paired with the answer of the same name without the Question prefix;
        /// for example, QuestionStoreStructure goes with StoreStructure.
        /// </summary>
        public string QuestionAttendanceBakery { get; set; }
        public string QuestionAttendanceButchery { get; set; }
        public string QuestionAttendanceCashier { get; set; }
        public string QuestionCleaningOrganization { get; set; }
        public string QuestionFoundEverything { get; set; }
        public string QuestionGeneralEvaluation { get; set; }
        public string QuestionObservation { get; set; }
        public string QuestionProductNotFound { get; set; }
        public string QuestionStoreStructure { get; set; }
    }
}
