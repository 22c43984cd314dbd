// Stand-in for cn.bmob.io.BmobLong (and its number base) of the Bmob SDK, which no registry serves:
// a 64-bit number field of a row.
namespace cn.bmob.io
{
    public abstract class BmobNumber<T>
        where T : struct
    {
        protected BmobNumber(T value)
        {
            Value = value;
        }

        internal T Value { get; }
    }

    public class BmobLong : BmobNumber<long>
    {
        public BmobLong(long value)
            : base(value)
        {
        }
    }
}
