/*
 * Returns one identity user by id as an IdentityUserDto, reading through the generic IdentityUser
 * repository and mapping with ObjectMapper. It has no Authorize attribute, and
 * RemoteService(false) keeps it off the automatic HTTP API.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;

namespace Zaltavan.FM.Users;

[RemoteService(false)]
public class AppUserAppService : FMAppService, IAppUserAppService
{
    private readonly IRepository<IdentityUser, Guid> _appUserRepository;

    public AppUserAppService(IRepository<IdentityUser, Guid> appUserRepository)
    {
        _appUserRepository = appUserRepository;
    }

    public virtual async Task<IdentityUserDto> GetAsync(Guid id)
    {
        // Throws EntityNotFoundException for an unknown id.
        var user = await _appUserRepository.GetAsync(id);
        return ObjectMapper.Map<IdentityUser, IdentityUserDto>(user);
    }
}
