/*
 * Bound from the Users configuration section. Program seeds each entry as an identity user and
 * checks its Permissions against policy names.
 */
using System.Collections.Generic;

namespace Zaltavan.FM;

public class HostUser
{
    public string UserName { get; set; } = null!;

    public string? Name { get; set; }

    public string? Surname { get; set; }

    public List<string> Permissions { get; set; } = new();
}
