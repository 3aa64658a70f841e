/*
 * Builds a payment method entity from a create DTO, either as a new object or by copying onto one
 * passed in. Mapperly supplies both partial method bodies.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM;

[Mapper]
public partial class PaymentMethodCreateDtoToPaymentMethodMapper : MapperBase<PaymentMethodCreateDto, PaymentMethod>
{
    /// <summary>
    /// Translations on the DTO is not copied, so the entity gets none of it from this mapping.
    /// </summary>
    [MapperIgnoreSource(nameof(PaymentMethodCreateDto.Translations))]
    public override partial PaymentMethod Map(PaymentMethodCreateDto source);

    /// <summary>
    /// Carry the same ignore as the overload above.
    /// </summary>
    [MapperIgnoreSource(nameof(PaymentMethodCreateDto.Translations))]
    public override partial void Map(PaymentMethodCreateDto source, PaymentMethod destination);
}
