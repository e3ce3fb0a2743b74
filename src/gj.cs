/// <summary>
/// Wraps one value as a JSON request body: new gj&lt;string&gt;("abc") is sent as {"value":"abc"}.
/// </summary>
public class gj<T>
{
    public T value;

    public gj(T value)
    {
        this.value = value;
    }
}
