using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A signature a provider gave, either as an image or as ink.
    /// </summary>
    public class ProviderSignature : EntityObject
    {
        /// <summary>
        /// The signature's uid.
        /// </summary>
        public Guid ProviderSignatureUid
        {
            get { return GetColumnValue<Guid>("ProviderSignatureUid"); }
        }

        /// <summary>
        /// The provider who signed.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
            set { SetColumnValue("ProviderUid", value); }
        }

        /// <summary>
        /// True when the signature is kept as the provider's permanent one.
        /// </summary>
        public bool IsPermanentSignature
        {
            get { return GetColumnValue<bool>("IsPermanentSignature"); }
            set { SetColumnValue("IsPermanentSignature", value); }
        }

        /// <summary>
        /// The signature: image bytes when <see cref="IsImage"/> is true, ink otherwise.
        /// </summary>
        public byte[] Signature
        {
            get { return GetColumnValue<byte[]>("Signature"); }
            set { SetColumnValue("Signature", value); }
        }

        /// <summary>
        /// True when <see cref="Signature"/> holds image bytes rather than ink.
        /// </summary>
        public bool IsImage
        {
            get { return GetColumnValue<bool>("IsImage"); }
            set { SetColumnValue("IsImage", value); }
        }
    }
}
