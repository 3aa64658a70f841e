/*
 * Turns a payment method into a lookup entry keyed by a nullable Guid through code that Mapperly
 * generates, and shows its Name as the display text.
 */
using System;
using Riok.Mapperly.Abstractions;
using Zaltavan.FM.Shared;
using Volo.Abp.Mapperly;

namespace Zaltavan.FM;

[Mapper]
public partial class PaymentMethodToLookupDtoMapper : MapperBase<Payments.PaymentMethod, LookupDto<Guid?>>
{
    [MapProperty(nameof(Payments.PaymentMethod.Name), nameof(LookupDto<Guid?>.DisplayName))]
    public override partial LookupDto<Guid?> Map(Payments.PaymentMethod source);

    /// <summary>
    /// The in-place overload repeats the Name-to-DisplayName rule, because Mapperly applies an
    /// attribute only to the method it sits on.
    /// </summary>
    [MapProperty(nameof(Payments.PaymentMethod.Name), nameof(LookupDto<Guid?>.DisplayName))]
    public override partial void Map(Payments.PaymentMethod source, LookupDto<Guid?> destination);
}
