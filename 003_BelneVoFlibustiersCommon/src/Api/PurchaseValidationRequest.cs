/*
 * Carries a client purchase to be validated: the store kind, the product id, the offer's ProtoGuid
 * and the store's purchase ticket. ToString labels each field for log output.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class PurchaseValidationRequest : IExtensible
    {
        private IExtension extensionData;

        public override string ToString()
        {
            // OfferId is printed through ProtoGuid.ToString, giving output such as "StoreKind: 1,
            // ProductId: p, OfferId: 12_-34, PurchaseTicket: t".
            return
                string.Format(
                    "{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}",
                    "StoreKind",
                    StoreKind,
                    "ProductId",
                    ProductId,
                    "OfferId",
                    OfferId,
                    "PurchaseTicket",
                    PurchaseTicket);
        }

        [ProtoMember(1, IsRequired = true)]
        public int StoreKind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string ProductId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ProtoGuid OfferId { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public string PurchaseTicket { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
