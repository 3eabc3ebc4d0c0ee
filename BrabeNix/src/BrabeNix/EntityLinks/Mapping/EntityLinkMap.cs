using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;

namespace BrabeNix.EntityLinks.Mapping
{
    /// <summary>
    /// Maps a link to the EntityLinks table the Initial migration creates: ProjectPath is the key
    /// and the three object infos are stored as JSON text.
    /// </summary>
    public class EntityLinkMap : IEntityTypeConfiguration<EntityLink>
    {
        public void Configure(EntityTypeBuilder<EntityLink> builder)
        {
            builder.ToTable("EntityLinks");
            builder.HasKey(o => o.ProjectPath);
            builder.Property(o => o.CommonVersionInfo).HasConversion(v => JsonConvert.SerializeObject(v), s => JsonConvert.DeserializeObject<VersionInfo>(s));
            builder.Property(o => o.RemoteVersionInfo).HasConversion(v => JsonConvert.SerializeObject(v), s => JsonConvert.DeserializeObject<VersionInfo>(s));
            builder.Property(o => o.ProjectEntryObjectInfo).HasConversion(v => JsonConvert.SerializeObject(v), s => JsonConvert.DeserializeObject<ObjectInfo>(s));
        }
    }
}
