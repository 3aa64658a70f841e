/*
 * Declares two Mapperly mappers from the Attachment entity, one to AttachmentDto and one to
 * AttachmentExcelDto. Mapperly generates each Map body at compile time by matching members by
 * name.
 */
using Zaltavan.FM.Attachments;
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;

namespace Zaltavan.FM;

[Mapper]
public partial class AttachmentToAttachmentDtoMapper : MapperBase<Attachment, AttachmentDto>
{
    public override partial AttachmentDto Map(Attachment source);

    public override partial void Map(Attachment source, AttachmentDto destination);
}

[Mapper]
public partial class AttachmentToAttachmentExcelDtoMapper : MapperBase<Attachment, AttachmentExcelDto>
{
    public override partial AttachmentExcelDto Map(Attachment source);

    public override partial void Map(Attachment source, AttachmentExcelDto destination);
}
