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
            builder.Property(o => o.CommonVersionInfo).HasConversion(v => ToJson(v), s => FromJson<VersionInfo>(s));
            builder.Property(o => o.RemoteVersionInfo).HasConversion(v => ToJson(v), s => FromJson<VersionInfo>(s));
            builder.Property(o => o.ProjectEntryObjectInfo).HasConversion(v => ToJson(v), s => FromJson<ObjectInfo>(s));
        }

        private static string ToJson(object value) => value == null ? null : JsonConvert.SerializeObject(value);

        private static T FromJson<T>(string json) => json == null ? default : JsonConvert.DeserializeObject<T>(json);
    }
}
