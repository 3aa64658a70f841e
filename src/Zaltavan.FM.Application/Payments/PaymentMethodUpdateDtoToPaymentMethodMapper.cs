/*
 * Applies an update DTO to a payment method entity, either producing a new entity or overwriting
 * members of an existing one.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM;

[Mapper]
public partial class PaymentMethodUpdateDtoToPaymentMethodMapper : MapperBase<PaymentMethodUpdateDto, PaymentMethod>
{
    /// <summary>
    /// ConcurrencyStamp is skipped, so the client's stamp never replaces the entity's in this
    /// mapping. Translations is not copied either.
    /// </summary>
    [MapperIgnoreSource(nameof(PaymentMethodUpdateDto.Translations))]
    [MapperIgnoreSource(nameof(PaymentMethodUpdateDto.ConcurrencyStamp))]
    public override partial PaymentMethod Map(PaymentMethodUpdateDto source);

    /// <summary>
    /// Keep the ignores matched with the overload above so both update paths copy the same members.
    /// </summary>
    [MapperIgnoreSource(nameof(PaymentMethodUpdateDto.Translations))]
    [MapperIgnoreSource(nameof(PaymentMethodUpdateDto.ConcurrencyStamp))]
    public override partial void Map(PaymentMethodUpdateDto source, PaymentMethod destination);
}
