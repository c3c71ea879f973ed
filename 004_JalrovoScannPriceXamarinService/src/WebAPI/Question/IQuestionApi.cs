/*
 * Declares one call that saves a QuestionAnswer and reports success as a bool.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Question
{
    public interface IQuestionApi
    {
        Task<bool> SaveQuestionAnswer(string url, QuestionAnswer Answer);
    }
}
