/*
 * Wraps another preferences accessor and stores every key and value XOR-scrambled with a 32-byte
 * key derived from a string, then Base64-encoded. Strings go in as UTF-8 bytes, ints and floats as
 * BitConverter bytes, and bools as the ints 1 and 0. XOR with the same key stream restores the
 * input, so decode simply calls encode. Keys are encoded the same way, so hasKey, deleteKey and
 * every load look up the encoded key.
 */
using System;
using brasatia.utils;
using System.Text;

public class EncryptedPrefs : UserPreferencesAccessor
{
	//
	// Properties
	//
	
	UserPreferencesAccessor _delegate;
    string _encodingKey;

	//
	// Constructors
	//
	
	public EncryptedPrefs( UserPreferencesAccessor @delegate, string encodingKey )
	{
		_delegate = @delegate;
        _encodingKey = encodingKey;
	}
	
	//
	// Methods
	//
	
	public void saveValue(string key, string value)
	{
        _delegate.saveValue(encode(key), encode(value));
	}
	
	public void SaveBytes(string key, byte[] value)
	{          
        // The bytes are XORed first and then Base64-encoded so they can be stored as a string;
        // LoadBytes reverses both steps in the opposite order.
        _delegate.saveValue(encode(key), Convert.ToBase64String(encode(value)));
	}
	
	public void saveValue(string key, float value)
	{
        // Four bytes, in the machine's byte order, are read back by BitConverter.ToSingle in
        // loadFloat.
        var valueBits = BitConverter.GetBytes(value);
        SaveBytes(key, valueBits);
	}
	
	public void saveValue(string key, int value)
	{
        byte[] valueBytes = BitConverter.GetBytes(value);
        SaveBytes(key, valueBytes);
	}
	
	public void saveValue(string key, bool value)
	{
        saveValue(key, value ? 1 : 0);
	}
	
	public string loadString(string key, string defaultValue = null)
	{
		string value = _delegate.loadString(encode(key),null);
        if (value != null)
        {
            return DecodeValue(value);
        }
        return defaultValue;
	}
	
	public float loadFloat(string key, float defaultValue)
	{
        byte[] valueBytes = LoadBytes(key);

        // A missing key or an empty stored value gives the default.
        if ((valueBytes == null) || (valueBytes.Length == 0))
            return defaultValue;

        return BitConverter.ToSingle(valueBytes, 0);
	}
	
	public int loadInt(string key, int defaultValue)
	{
        byte[] valueBytes = LoadBytes(key);

        if ((valueBytes == null) || (valueBytes.Length == 0))
            return defaultValue;

        return BitConverter.ToInt32(valueBytes, 0);
	}
	
	public bool loadBool(string key, bool defaultValue)
	{
        // hasKey is checked first because loadInt's default of 0 would otherwise read as false.
        // Any stored int other than 1 reads as false.
        if (hasKey(key))
	        return loadInt(key, 0) == 1;
        else
            return defaultValue;
	}

    public byte[] LoadBytes(string key)
    {
        string value = _delegate.loadString(encode(key), null);
        if (value == null)
        {
            return null;
        }
        var valueBytes = Convert.FromBase64String(value);
        return decode(valueBytes);
    }

	public void deleteKey(string key)
	{
		_delegate.deleteKey(encode(key));
	}
	
	public bool hasKey(string key)
	{
		return _delegate.hasKey(encode(key));
	}

    /// <summary>
    /// XORs bytes with a key that repeats cyclically. _keyOffset carries over between
    /// TransformBlock calls, so consecutive blocks continue the key stream; Dispose resets it to 0.
    /// </summary>
    public class XORCryptoTransform
    {
        private readonly byte[] _key;
        private int _keyOffset;

        public XORCryptoTransform(byte[] key)
        {
            _key = key;
        }

        public bool CanReuseTransform
        {
            get
            {
                return true;
            }
        }

        public bool CanTransformMultipleBlocks
        {
            get
            {
                return true;
            }
        }

        public int InputBlockSize
        {
            get
            {
                return _key.Length;
            }
        }

        public int OutputBlockSize
        {
            get
            {
                return _key.Length;
            }
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // The work is clamped to both buffers' lengths, and the return value is the number of
            // bytes actually processed.
            int inputMax = Math.Min(inputBuffer.Length, inputOffset + inputCount);
            int outputMax = Math.Min(outputBuffer.Length, outputOffset + inputCount);

            int blockCount = 0;

            while (inputOffset < inputMax && outputOffset < outputMax)
            {
                outputBuffer[outputOffset++] = (byte)(inputBuffer[inputOffset++] ^ _key[_keyOffset]);
                _keyOffset = (_keyOffset + 1) % _key.Length;
                blockCount++;
            }

            return blockCount;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // The output is sized to inputCount and filled from index 0.
            byte[] outputBuffer = new byte[inputCount];
            TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, 0);
            return outputBuffer;
        }

        public void Dispose()
        {
            _keyOffset = 0;
        }
    }


	public string DecodeValue(string encodedValue)
	{
        var encryptedBytes = Convert.FromBase64String(encodedValue);
        var decryptedBytes = decode(encryptedBytes);
		return Encoding.UTF8.GetString(decryptedBytes);
	}

    byte[] decode(byte[] bytes)
    {
        return encode(bytes);
    }

    string encode(string rawText)
    {
        byte[] rawTextBytes = Encoding.UTF8.GetBytes(rawText);
        byte[] encodedRawText = encode(rawTextBytes);
        return Convert.ToBase64String(encodedRawText);
    }

    byte[] encode(byte[] bytes)
    {
        // A new transform is built for each call, so every key or value starts at key byte 0 and
        // encodes the same way each time.
        var cryptoTransform = new XORCryptoTransform(GetKey(_encodingKey, 32));
        var result = new byte[bytes.Length];
        cryptoTransform.TransformBlock(bytes, 0, bytes.Length, result, 0);
        return result;
    }

    static byte[] GetKey(string inputKey, int keySize)
    {
        // Each character is mapped by (c + 57) % 256 and the result is repeated to fill keySize
        // bytes. For the key "ab", that gives 154, 155, 154, 155 and so on up to 32 bytes.
        byte[] key = Array.ConvertAll(inputKey.ToCharArray(), c => GetChar(c));
        var result = new byte[keySize];
        for (int i = 0; i < keySize; i++)
            result[i] = key[i % key.Length];
        return result;
    }

    static byte GetChar(char charValue)
    {
        // Characters above 255 wrap modulo 256, so distinct characters can map to the same byte.
        return (byte)((charValue + 57) % 256);
    }
}
