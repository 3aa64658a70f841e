/*
 * Turns a payment method entity into its read DTO, either as a new DTO or by filling one the
 * caller supplies. Unlike the other read mappers, it also leaves the DTO's soft-delete members
 * unset.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM;

[Mapper]
public partial class PaymentMethodToPaymentMethodDtoMapper : MapperBase<PaymentMethod, PaymentMethodDto>
{
    /// <summary>
    /// Six DTO members are not taken from the entity: Translations, ConcurrencyStamp,
    /// ExtraProperties and the deletion trio IsDeleted, DeleterId and DeletionTime. On a new DTO
    /// they keep their type's initial values; for example, IsDeleted stays false if its type sets
    /// no other value.
    /// </summary>
    [MapperIgnoreTarget(nameof(PaymentMethodDto.Translations))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.ExtraProperties))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.IsDeleted))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.DeleterId))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.DeletionTime))]
    public override partial PaymentMethodDto Map(PaymentMethod source);

    /// <summary>
    /// When filling an existing DTO, these six members keep whatever they already held. Keep this
    /// list identical to the one above.
    /// </summary>
    [MapperIgnoreTarget(nameof(PaymentMethodDto.Translations))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.ExtraProperties))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.IsDeleted))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.DeleterId))]
    [MapperIgnoreTarget(nameof(PaymentMethodDto.DeletionTime))]
    public override partial void Map(PaymentMethod source, PaymentMethodDto destination);
}
