// Stand-in for ABP's Volo.Abp.Uow.IUnitOfWork: saving the call's DbContext.
using System.Threading.Tasks;

namespace Volo.Abp.Uow;

public interface IUnitOfWork
{
    Task SaveChangesAsync();
}
