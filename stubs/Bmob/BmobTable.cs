// Stand-in for cn.bmob.io.BmobTable and BmobUser of the Bmob SDK, which no registry serves: the base
// of every cloud table model. A model reads its row in readFields and writes its fields in write;
// the base reads the row's objectId and createdAt, and writes nothing, since the store sets those.
namespace cn.bmob.io
{
    public abstract class BmobTable
    {
        public string objectId { get; set; }

        public string createdAt { get; set; }

        public virtual void readFields(BmobInput input)
        {
            objectId = input.getString("objectId");
            createdAt = input.getString("createdAt");
        }

        /// <summary>
        /// all: whether every field is to be written; the store takes whatever fields are put.
        /// </summary>
        public virtual void write(BmobOutput output, bool all)
        {
        }
    }

    /// <summary>
    /// Base of the user table's model.
    /// </summary>
    public class BmobUser : BmobTable
    {
    }
}
