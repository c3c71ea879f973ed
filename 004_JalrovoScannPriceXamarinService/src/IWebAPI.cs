/*
 * Generic contract for create, read, update and delete calls, each taking a base url string and
 * returning a task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service
{
    public interface IWebAPI<T>
    {
        Task<IEnumerable<T>> GetAll(string url);
        Task<T> Get(string url, int id);
        Task<int> Insert(string url, T t);
        Task<bool> Update(string url, T t);
        Task<bool> Delete(string url, int id);
    }
}
