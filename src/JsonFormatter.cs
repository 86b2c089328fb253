using System.Text;

/// <summary>
/// json 文本格式化（缩进换行），便于阅读本地保存的文件
/// </summary>
public static class JsonFormatter
{
    private const string _indent = "    ";

    public static string PrettyPrint(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return json;
        }

        StringBuilder sb = new StringBuilder();
        int depth = 0;
        bool inString = false;

        for (int i = 0; i < json.Length; i++)
        {
            char c = json[i];

            if (inString)
            {
                sb.Append(c);
                if (c == '\\' && i + 1 < json.Length)
                {
                    sb.Append(json[++i]);
                }
                else if (c == '"')
                {
                    inString = false;
                }
                continue;
            }

            switch (c)
            {
                case '"':
                    inString = true;
                    sb.Append(c);
                    break;
                case '{':
                case '[':
                    sb.Append(c);
                    // 空对象、空数组保持在一行
                    if (i + 1 < json.Length && (json[i + 1] == '}' || json[i + 1] == ']'))
                    {
                        sb.Append(json[++i]);
                        break;
                    }
                    depth++;
                    _NewLine(sb, depth);
                    break;
                case '}':
                case ']':
                    depth--;
                    _NewLine(sb, depth);
                    sb.Append(c);
                    break;
                case ',':
                    sb.Append(c);
                    _NewLine(sb, depth);
                    break;
                case ':':
                    sb.Append(": ");
                    break;
                default:
                    if (!char.IsWhiteSpace(c))
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }

        return sb.ToString();
    }

    private static void _NewLine(StringBuilder sb, int depth)
    {
        sb.Append('\n');
        for (int i = 0; i < depth; i++)
        {
            sb.Append(_indent);
        }
    }
}
